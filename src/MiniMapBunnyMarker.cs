/*
 * Places minimap markers on live bunnies, but only while their count is small enough to mark them
 * all. Start builds a fixed pool of hidden sprite markers sized from the level's setting. Each
 * frame, Update either hides the whole pool or shows one marker per bunny at its position and
 * hides the rest.
 */
using Game.STATICS;
using UnityEngine;

public class MiniMapBunnyMarker : MonoBehaviour {

    [HideInInspector] public SpriteRenderer[] spriteRends;
    /// <summary>
    /// Static, so when no player exists at Start the value left by an earlier level or instance is
    /// kept.
    /// </summary>
    public static int numberOfBunniesToMark = 0;

    void Start() {
        if (PlayerScript.instance) {
            numberOfBunniesToMark = PlayerScript.instance.levelStuff.bunniesToMarkOnMap;
        }

        spriteRends = new SpriteRenderer[numberOfBunniesToMark];
        for (int n = 0; n < spriteRends.Length; n++) {
            spriteRends[n] = new GameObject("BunnyMarker").AddComponent<SpriteRenderer>();
            spriteRends[n].transform.SetParent(transform);
            spriteRends[n].enabled = false;
            spriteRends[n].sprite = RESOURCE_PREFAB_CONSTANT_PATHS.GetBunnyMapMarkerSprite();
            // One unit beyond the minimap camera's z, which places the markers in front of it for
            // that camera's view.
            spriteRends[n].transform.SetZ(MiniMapCamera.miniMapCamZ + 1);
            spriteRends[n].gameObject.layer = LayerMasks.layerIndexOfMiniMapGUI;
        }
    }
    void Update() {

        int numOfBunnies = BunnyManager.numberOfBunniesOfAllTypes;

        int iterateTill = Mathf.Min(numberOfBunniesToMark, numOfBunnies);

        // Example with 5 markers: 3 bunnies show markers 0 to 2 and hide 3 and 4, while 6 bunnies
        // hide all five, so markers only appear once every bunny can be shown.
        if (numOfBunnies > numberOfBunniesToMark) {
            for (int n = 0; n < spriteRends.Length; n++) {
                spriteRends[n].enabled = false;
            }
        } else {

            int i = 0;

            for (; i < iterateTill; i++) {

                spriteRends[i].transform.SetXY(BunnyManager.GetBunnyOfAllTypes(i).transform.position);
                spriteRends[i].enabled = true;
            }

            // Continues from where the previous loop stopped, hiding markers left over from frames
            // that had more bunnies.
            for (; i < numberOfBunniesToMark; i++) {
                spriteRends[i].enabled = false;
            }

        }
    }
}
