using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 须在所有 ParticleSystem 都挂载同一脚本
/// </summary>
public class ParticleAutoDestruction : MonoBehaviour
{
    public UnityAction unityAction;
    ParticleSystem[] particleSystems;
    // Use this for initialization
    void Start()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // The object counts as finished only once every particle system under it has stopped.
        bool stop = true;
        foreach (ParticleSystem item in particleSystems)
        {
            if (!item.isStopped)
            {
                stop = false;
            }
        }
        if (stop)
        {
            // The callback runs after Destroy is requested; Unity removes the object at the end of
            // the frame, so the callback still sees it.
            Destroy(gameObject);
            if (unityAction != null)
            {
                unityAction();
            }
        }
    }
}
