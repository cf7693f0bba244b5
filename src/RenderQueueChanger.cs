using UnityEngine;

public class RenderQueueChanger : MonoBehaviour
{
    public Material _mat;
    public int _renderQueue;

    public MeshRenderer _meshRender;

    // Start is called before the first frame update
    void Start()
    {
        // Renderer.materials returns per-renderer copies, so only this renderer's first material
        // changes.
        if (_meshRender != null)
        {
            _mat = _meshRender.materials[0];
        }
        if (_mat != null)
        {
            _mat.renderQueue = _renderQueue;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
