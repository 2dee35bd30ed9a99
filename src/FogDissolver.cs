/*
 * Marks a sphere in this object's local space where the fog thins; `FogOfWar` calls `GetAlphaAt`
 * for each grid vertex. On Start it subscribes to the tagged `FogOfWar` and asks it to recalculate
 * when `matrixProperties` reports a change. Update compares `intensity` and `radius` with last
 * frame's values to catch edits. Returns 1, meaning no thinning, outside the radius or while
 * disabled.
 */
using UnityEngine;

public class FogDissolver : MonoBehaviour
{
    private MatrixProperties _matrixProperties;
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

    private FogOfWar _fogOfWar;
    private FogOfWar fogOfWar
    {
        get 
        {
            if (_fogOfWar == null)
            {
                _fogOfWar = Hierarchy.GetComponentWithTag<FogOfWar>();
            }
            return _fogOfWar;
        }
    }

    private float prevIntensity = 1f;
    private float prevRadius = 1f;

    public float intensity = 1f;
    public float radius = 1f;

    protected void Start()
    {
        fogOfWar.Subscribe(this);
        matrixProperties.OnChanged.Subscribe(fogOfWar.RequestRecalculation);
    }
    
    protected void Update()
    {
        if (prevIntensity != intensity || prevRadius != radius)
        {
            fogOfWar.RequestRecalculation();
        }
        prevIntensity = intensity;
        prevRadius = radius;
    }

    public float GetAlphaAt(Vector3 worldPosition)
    {
        if (!enabled) 
        {
            return 1f;
        }

        // Distance is taken in local space, so the object's scale stretches the sphere: with
        // uniform scale 2, a world distance of 4 reads as 2, and the gizmo uses the same matrix.
        float distance = transform.InverseTransformPoint(worldPosition).magnitude;

        if (distance >= GetRadius()) 
        {
            return 1f;
        }

        // Distance becomes a 0..1 fraction of the radius and is shaped by the shared curve; for
        // example, radius 4 and distance 1 give 0.25 before the curve. A curve value of 0 yields 1
        // - intensity and a value of 1 yields no thinning.
        float alpha = Mathf.Clamp01(fogOfWar.curve.Evaluate(Mathf.InverseLerp(0f, GetRadius(), distance)));
        return Mathf.Lerp(GetInverseIntensity(), 1f, alpha);
    }

    protected void OnDestroy()
    {
        // The fog of war may already be gone, as when a scene unloads.
        if (fogOfWar != null)
        {
            fogOfWar.Unsubscribe(this);
        }
    }

    private float GetRadius()
    {
        // Keeps the radius positive so the InverseLerp range is never zero; the clamp is written
        // back into the field.
        if (radius <= 0.001f)
        {
            radius = 0.001f;
        }
        return radius;
    }

    private float GetInverseIntensity()
    {
        // The clamp is stored in the field, so the range 0..1 holds from then on.
        intensity = Mathf.Clamp01(intensity);
        return 1f - intensity;
    }

    protected void OnDrawGizmos()
    {
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(Vector3.zero, radius);
    }
}
