using UnityEngine;

// used for things like health bar, etc
public class MeshBar : MonoBehaviour {
	// comes from a mesh quad
	private Mesh mesh;
	
	// left edge of the quad, seen from front
	private float startPos;
	
	// difference from left to right edge of quad
	private float range;
	
	private Vector3[] verts;
	
	private bool initialized = false;
		
	private void Awake(){
		if(!initialized)Init();
	}
	
	/// <summary>
	/// Expects a quad whose vertex 0 is the left edge and vertex 2 is the right edge.
	/// </summary>
	private void Init(){
		mesh = GetComponent<MeshFilter>().mesh;
		verts = mesh.vertices;
		startPos = verts[0].x;
		// The 0.035 padding widens the range a little so that full progress fills past the right
		// edge.
		range = verts[2].x - startPos + 0.035f;
		
		initialized = true;
	}
	
	// vertices are expected to have Z = 0
	// and have a CCW winding order as seen from the front, starting with bottom left
	public void SetProgress(float progress){
		if(!initialized)Init();
		
		float offset = verts[2].x - startPos;
		
		for(int i = 2; i < verts.Length; ++i){
			// Moves every vertex from index 2 onward to startPos + (progress + 0.01) * range; for
			// example progress 0.5 with range 2 puts them 1.02 right of the start.
			verts[i].x -= offset - (progress + 0.01f) * range;
		}

		mesh.vertices = verts;
	}
}
