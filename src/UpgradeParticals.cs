/*
 * Emits a burst of upgrade particles at a given point through one shared ParticleSystem, which is
 * created from Resources on first use.
 */
using UnityEngine;

public class UpgradeParticals : MonoBehaviour {

    public static UpgradeParticals instance;
    ParticleSystem particleSystem;
    public bool emit;
    public float xPosRandom=2;
    public float vel=5;
    public float randomAngle=30;
    public float numberOfEmittions=100;

    public static void Intialize(){
        if(instance==null)
            Instantiate<GameObject>(Resources.Load<GameObject>("Units/UnitStuff/ParticleSystems/UpgradeEmitter"));
    }
    public static void EmitIn(Vector3 pos){
        Intialize();
        instance.Emit(pos);
    }

    public void Awake(){
        instance=this;
        transform.SetXY(0,0);
    }

    public void Update(){
        if(emit||Input.GetKeyDown(KeyCode.Space)){
            emit=false;
            Emit(transform.position);
        }
    }

    public void Emit(Vector3 pos){
        pos.z=0;
        particleSystem=GetComponent<ParticleSystem>();
        var emitVals=new ParticleSystem.EmitParams();
        for(int i=0;i<numberOfEmittions;i++){
            // Each particle points upward, tilted by up to randomAngle. For example, with vel 5
            // and randomAngle 30, speeds range from 2.5 to 7.5 within ±30 degrees.
            Vector3 vel=Quaternion.AngleAxis(Random.Range(-randomAngle,randomAngle),Vector3.forward)*Vector3.up* (this.vel*Random.Range(0.5f,1.5f));
            Vector3 newPos=pos;
            newPos.x+=Random.Range(-xPosRandom,xPosRandom);
            // Particles spread xPosRandom either side horizontally but only downward vertically,
            // up to the same distance.
            newPos.y+=Random.Range(-xPosRandom,0);
            emitVals.position=newPos;
            emitVals.velocity=vel;
            particleSystem.Emit(emitVals,1);
        }
    }


}
