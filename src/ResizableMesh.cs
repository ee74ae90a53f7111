/*
 * Sets a mesh material's texture tiling so the texture repeats at 16 pixels per unit of
 * localScale, multiplied by scale. The component caches its material and texture size in Start,
 * then reapplies the tiling every frame, so changes to localScale or scale show up live. The
 * static helpers apply the same tiling once to any renderer, using either its own material copy or
 * the shared material.
 */
using UnityEngine;

public partial class ResizableMesh : MonoBehaviour 
{
	public const float ppu = 16;

	public ResizableMesh()
	{
		scale = new Vector2(1f , 1f);
	}


	/// <summary>
	/// Accessing .material gives this renderer its own material copy, and the tiling computed
	/// from the given scale is written to it.
	/// </summary>
	public static void SetTextureDimensions(MeshRenderer meshRend , Vector2 scale)
	{
		Material mat = meshRend.material;

		Vector2 textureDimensions = new Vector2(mat.mainTexture.width , mat.mainTexture.height);
		textureDimensions =  new Vector2(mat.mainTexture.width , mat.mainTexture.height);

		Vector2 newMeshDimensions = meshRend.transform.localScale;

		// Example: localScale x of 4, texture width 32 and scale x of 1 give 16 × 4 / 32 = 2
		// repeats across the mesh.
		newMeshDimensions.x = ppu * newMeshDimensions.x / textureDimensions.x * scale.x;
		newMeshDimensions.y = ppu * newMeshDimensions.y / textureDimensions.y * scale.y;

		mat.mainTextureScale = newMeshDimensions;

	}
	public static void SetTextureDimensionsSharedMat(MeshRenderer meshRend , Vector2 scale)
	{
		// Writing to the shared material changes the tiling for every renderer that uses it.
		Material mat = meshRend.sharedMaterial;

		Vector2 textureDimensions = new Vector2(mat.mainTexture.width , mat.mainTexture.height);
		textureDimensions =  new Vector2(mat.mainTexture.width , mat.mainTexture.height);

		Vector2 newMeshDimensions = meshRend.transform.localScale;

		newMeshDimensions.x = ppu * newMeshDimensions.x / textureDimensions.x * scale.x;
		newMeshDimensions.y = ppu * newMeshDimensions.y / textureDimensions.y * scale.y;

		mat.mainTextureScale = newMeshDimensions;

	}

	private Material mat;
	public Vector2 scale;
	private Vector2 textureDimensions;

	// Use this for initialization
	void Start () 
	{
		mat = GetComponent<MeshRenderer>().material;
		textureDimensions = new Vector2(mat.mainTexture.width , mat.mainTexture.height);
	}

	// Update is called once per frame
	void Update () 
	{
		UpdateMesh();
	}

	private void UpdateMesh()
	{
		Vector2 newMeshDimensions = transform.localScale;

		newMeshDimensions.x = ppu * newMeshDimensions.x / textureDimensions.x * scale.x;
		newMeshDimensions.y = ppu * newMeshDimensions.y / textureDimensions.y * scale.y;

		mat.mainTextureScale = newMeshDimensions;
	}


}
