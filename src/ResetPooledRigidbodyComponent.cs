using UnityEngine;

/// <summary>
/// Performance class for resetting a pooled rigidbody.
/// </summary>
public class ResetPooledRigidbodyComponent : MonoBehaviour, IPoolableComponent
{
    #region Fields

    /// <summary>
    /// The reference to the rigidbody to reset on despawn.
    /// </summary>
    [SerializeField]
    private Rigidbody _body;
    #endregion

    #region Performance Callbacks
    /// <summary>
    /// Callback to Reset a pooled rigidbody on despawn and clear its velocity.
    /// </summary>
    public void Spawned()
    {

    }

    /// <summary>
    /// Falls back to the object's own Rigidbody when the serialized field is unset. Without one it
    /// does nothing.
    /// </summary>
    public void Despawned()
    {
        if (_body == null)
        {
            _body = GetComponent<Rigidbody>();
        }

        if (_body == null)
            return;

        // Clearing both velocities keeps a reused instance from resuming its old motion.
        _body.velocity = Vector3.zero;
        _body.angularVelocity = Vector3.zero;
    }

    #endregion
}
