using UnityEngine;

/// <summary>
/// Invokes OnChanged in Update whenever this object's localToWorldMatrix differs from the one seen
/// last.
/// </summary>
public class MatrixProperties : MonoBehaviour
{
    /// <summary>
    /// Made with the component, since callers subscribe right after adding it.
    /// </summary>
    public readonly IObserver OnChanged = new Observer();

    private Matrix4x4 lastMatrix;

    protected void Update()
    {
        Matrix4x4 matrix = transform.localToWorldMatrix;
        if (lastMatrix != matrix)
        {
            lastMatrix = matrix;
            OnChanged.Invoke();
        }
    }
}
