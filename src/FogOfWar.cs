/*
 * Builds a grid mesh of w by h vertices, one unit apart in this object's local space. It tints and
 * lifts each vertex by the fog alpha that all subscribed dissolvers give at that vertex's world
 * position. Dissolvers and transform changes only set a request flag. Update rebuilds vertices and
 * colours at most once per frame when the flag is set, so several changes in one frame cost one
 * rebuild. The grid size is read once in Start, so later edits to `w` and `h` only change the
 * gizmo.
 */
using System.Collections.Generic;
using UnityEngine;

public class FogOfWar : MonoBehaviour
{
    private Mesh fogOfWarMesh;
    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private MatrixProperties _matrixProperties;
    private bool hasRecalculationRequest;

    public Material fogOfWarMaterial;
    public AnimationCurve curve;
    public float overallDissolveStrength = 1f;
    public Color baseColor = Color.white;
    public int w = 100;
    public int h = 100;
    public float floatingHeight = 1.5f;

    /// <summary>
    /// Fix the grid size used by all the index arithmetic; they take `w` and `h` only in Start.
    /// </summary>
    private int WIDTH = 100;
    private int HEIGHT = 100;

    public MatrixProperties matrixProperties 
    {
        get
        {
            if (_matrixProperties == null)
            {
                _matrixProperties = gameObject.GetComponent<MatrixProperties>();
                if (_matrixProperties == null)
                {
                    _matrixProperties = gameObject.AddComponent<MatrixProperties>();
                }
            }
            return _matrixProperties;
        }
    }

    private List<FogDissolver> fogDissolvers = new List<FogDissolver>();

    public void Subscribe(FogDissolver fogDissolver)
    {
        // Null and duplicate dissolvers are ignored, so no dissolver's factor is multiplied in
        // twice.
        if (fogDissolver == null || fogDissolvers.Contains(fogDissolver))
        {
            return;
        }
        fogDissolvers.Add(fogDissolver);
        RequestRecalculation();
    }

    public void Unsubscribe(FogDissolver fogDissolver)
    {
        if (fogDissolver == null)
        {
            return;
        }
        // Removing a dissolver that is not in the list does nothing to the list but still requests
        // a rebuild.
        fogDissolvers.Remove(fogDissolver);
        RequestRecalculation();
    }

    protected void Start()
    {
        WIDTH = w;
        HEIGHT = h;

        fogOfWarMesh = new Mesh();
        fogOfWarMesh.vertices = GenerateVertices();
		fogOfWarMesh.triangles = GenerateTriangles();
		fogOfWarMesh.colors = GenerateColors();
		fogOfWarMesh.uv = GenerateUVs();
		fogOfWarMesh.RecalculateNormals();
		
		meshFilter = gameObject.AddComponent<MeshFilter>();
		meshFilter.mesh = fogOfWarMesh;

		meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshRenderer.material = fogOfWarMaterial;

		// Moving or scaling this object changes every vertex's world position, so any reported
		// change triggers a rebuild.
		matrixProperties.OnChanged.Subscribe(RequestRecalculation);
	}

    public void RequestRecalculation()
    {
        hasRecalculationRequest = true;
    }

    protected void Update()
    {
        if (hasRecalculationRequest)
        {
            hasRecalculationRequest = false;
            Recalculate();
        }
    }

    private void Recalculate()
    {
        // Only vertices, colours and so normals change; triangles and UVs depend on grid size
        // alone and stay as built in Start.
        meshFilter.mesh.vertices = GenerateVertices();
		meshFilter.mesh.colors = GenerateColors();
		meshFilter.mesh.RecalculateNormals();
    }
    
    protected void OnDrawGizmos()
    {
        Gizmos.matrix = transform.localToWorldMatrix;
        // The box spans w-1 by h-1 units, the grid's extent, with one corner at the local origin
        // because the cube is centred at half its size.
        Vector3 size = new Vector3(w - 1, 1f, h - 1);
        Gizmos.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0.2f);
        Gizmos.DrawWireCube(size / 2f, size);
    }

    private Vector3[] GenerateVertices()
    {
        Vector3[] vertices = new Vector3[WIDTH * HEIGHT];
        for (int x = 0; x < WIDTH; x++)
        {
            for (int y = 0; y < HEIGHT; y++)
            {
                // Row-major with x fastest, matching `GetIndex`, `GetX` and `GetY`: with WIDTH
                // 100, (3, 2) gives 203, and `GetX(203)` is 3, `GetY(203)` is (203-3)/100 = 2.
                int index = x + y * WIDTH;
                // Height follows the alpha, so untouched fog sits at `floatingHeight` and thinned
                // fog sinks toward the base plane.
                vertices[index] = new Vector3(x, Mathf.Lerp(0f, floatingHeight, GetAlphaAt(GetWorldPosition(index))), y);
            }
        }
        return vertices;
    }

    private int[] GenerateTriangles()
    {
        List<int> triangles = new List<int>();

        for (int x = 0; x < WIDTH - 1; x++)
        {
            for (int y = 0; y < HEIGHT - 1; y++)
            {
                int a = GetIndex(x, y);
                int b = GetIndex(x + 1, y);
                int c = GetIndex(x + 1, y + 1);
                int d = GetIndex(x, y + 1);

                // Each cell, with corners a, b, c, d going round from (x, y), becomes two
                // triangles, c-b-a and d-c-a, sharing the a-c diagonal; this winding decides which
                // side faces front.
                triangles.Add(c);
                triangles.Add(b);
                triangles.Add(a);
                triangles.Add(d);
                triangles.Add(c);
                triangles.Add(a);
            }
        }
        return triangles.ToArray();
    }

    private Color[] GenerateColors()
    {
        int count = WIDTH * HEIGHT;
        Color[] colors = new Color[count];
        for (int i = 0; i < count; i++)
        {
            colors[i] = new Color(baseColor.r, baseColor.g, baseColor.b, GetAlphaAt(GetWorldPosition(i)));
        }
        return colors;
    }

    public float GetAlphaAt(Vector3 worldPosition)
    {
        float alpha = 1f;
        foreach (FogDissolver fogDissolver in fogDissolvers)
        {
            alpha *= fogDissolver.GetAlphaAt(worldPosition);
        }
        // Dissolver alphas multiply, so overlaps compound: 0.5 and 0.5 give 0.25. The product is
        // then mapped into 1 - `overallDissolveStrength` up to 1; with strength 0.8 a product of 0
        // gives 0.2, and with no dissolvers the result is 1.
        return Mathf.Lerp(1f - overallDissolveStrength, 1f, alpha);
    }

    private Vector2[] GenerateUVs()
    {
        int count = WIDTH * HEIGHT;
        Vector2[] uvs = new Vector2[count];
        for (int i = 0; i < count; i++)
        {
            uvs[i] = new Vector2(GetX(i) / (float)WIDTH, GetY(i) / (float)HEIGHT);
        }
        return uvs;
    }

    private int GetIndex(int x, int y)
    {
        return x + y * WIDTH;
    }

    private int GetX(int index)
    {
        return index % WIDTH;
    }

    private int GetY(int index)
    {
        return (index - GetX(index)) / WIDTH;
    }

    private Vector3 GetWorldPosition(int index)
    {
        // Samples at the unlifted base position, local (x, 0, y), so a vertex's own height never
        // affects its alpha.
        return transform.TransformPoint(new Vector3(GetX(index), 0f, GetY(index)));
    }
}
