/*
 * Draws a black one-row texture over the camera's horizontal range and lets each VisionEye clear
 * its alpha. Every eye's Update clears texels under its span through UpdateVision. LateUpdate then
 * uploads that buffer and raises alpha again, so a region stays clear only while an eye reveals it
 * each frame. Texture and buffer are static and shared.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class GameVision : MonoBehaviour {
    public const float height = 30;
    public const float borderExtras = 5;
    public const float PPU = 16;
    public const int fallOffPixels = 20;
    public static Texture2D texture;
    public static float max;
    public static float min;
    public static float darknessPerSecond = 5;

    [HideInInspector]
    public static Color[] texturePixels;

    void Start ()
    {
        max = CameraScript.instance.maxXPosition;
        min = CameraScript.instance.minXPosition;
        float halfLength = (max - min) / 2;
        Vector3 pos = transform.position;
        // Centres the quad between the limits, e.g. min 0 and max 100 put it at x 50.
        pos.x = halfLength + min;
        transform.position = pos;
        halfLength += borderExtras;

        min -= borderExtras;
        max += borderExtras;

        // The width covers the padded span at PPU/2 texels per unit: min 0 and max 100 give
        // halfLength 55, so 880 texels across 110 units.
        Texture2D newText = new Texture2D((int) (halfLength * PPU), 1);
        texture = newText;
        newText.wrapMode = TextureWrapMode.Repeat;

        Vector3[] vertices = new Vector3[4];

        vertices[0] = new Vector3(-halfLength, 30);
        vertices[1] = new Vector3(halfLength, 30);
        vertices[2] = new Vector3(-halfLength, -30);
        vertices[3] = new Vector3(halfLength, -30);
        Vector2[] uv = new Vector2[4];

        uv[0] = new Vector2(0, 1);
        uv[1] = new Vector2(1, 1);
        uv[2] = new Vector2(0, 0);
        uv[3] = new Vector2(1, 0);
        int[] triangles = new int[6];

        // Assign our triangles
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        triangles[3] = 2;
        triangles[4] = 1;
        triangles[5] = 3;

        Mesh newMesh = new Mesh();
        newMesh.vertices = vertices;
        newMesh.uv = uv;
        newMesh.triangles = triangles;
        GetComponent<MeshFilter>().mesh = newMesh;
        GetComponent<MeshRenderer>().material.mainTexture = newText;
        texturePixels = texture.GetPixels();
        for (int i = 0; i < texturePixels.Length; i++)
        {
            // Color.black has alpha 1, so everything starts fully dark.
            texturePixels[i] = Color.black;
        }
	}

    private void LateUpdate()
    {
        // Uploading before darkening shows this frame's revealed holes; the darkening only affects
        // what is uploaded next frame.
        texture.SetPixels(texturePixels);
        texture.Apply();
        float darknessDelta = darknessPerSecond * Time.deltaTime;
        for (int i = 0; i < texturePixels.Length; i++)
        {
            // With darknessPerSecond 5, an unrevealed texel goes from clear to opaque in 0.2
            // seconds.
            texturePixels[i].a = Mathf.Clamp01(texturePixels[i].a + darknessDelta);
        }
    }

    public static void UpdateVision(VisionEye visionEye)
    {
        // Eyes that update before Start has built the texture are ignored.
        if (texture == null) return;
        { 

            float posToCentre = visionEye.transform.position.x - visionEye.extents;
            float posToCentre2 = visionEye.transform.position.x + visionEye.extents;
            
            posToCentre -= min;
            posToCentre2 -= min;
            posToCentre /= 2;
            posToCentre2 /= 2;
            // Uses the same mapping as the texture width: an eye at x 50 with extents 10 and
            // padded min -5 clears texels 360 to 520.
            int pos = Mathf.RoundToInt(posToCentre * PPU);
            int pos2 = Mathf.RoundToInt(posToCentre2 * PPU);
            for (int i = pos; i <= pos2; i++)
            {
                if (i < 0 || i >= texturePixels.Length) continue;
                texturePixels[i].a = 0;
            }

            for (int i = pos - fallOffPixels; i < pos; i++)
            {
                if (i < 0 || i >= texturePixels.Length) continue;
                int delta = pos - i;
                // Alpha rises linearly with distance from the hole and reaches 1 at fallOffPixels,
                // e.g. 10 texels out gives 0.5.
                float alphaVal = Mathf.Lerp(0, 1, delta / (float) fallOffPixels);
                // Alpha is only ever lowered here, so overlapping eyes keep the clearest value.
                if (texturePixels[i].a > alphaVal)
                    texturePixels[i].a = alphaVal;
            }
            for (int i = pos2; i < pos2 + fallOffPixels; i++)
            {
                if (i < 0 || i >= texturePixels.Length) continue;
                int delta = i - pos2;
                float alphaVal = Mathf.Lerp(0, 1, delta / (float) fallOffPixels);
                if (texturePixels[i].a > alphaVal)
                    texturePixels[i].a = alphaVal;
            }
        }
        
       
      

    }
    private void OnDrawGizmos()
    {
        Vector3 checkPos = transform.position;
        checkPos.x = min;
        Gizmos.DrawWireSphere(checkPos, 7f);
    }
}
