using UnityEngine;

/// <summary>
/// Also runs in the editor, so the queue value shows without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour {

    /// <summary>
    /// 设置单次执行
    /// </summary>
    public bool runOnlyOnce = false;

    /// <summary>
    /// 渲染引用
    /// </summary>
    private Renderer render;

    /// <summary>
    /// 渲染队列参数 用于效果显示
    /// </summary>
    public int renderQueue = 3100;

    void Awake()
    {
        render = GetComponent<Renderer>();
    }

    // Use this for initialization
    void Start () {
	
	}

	// Update is called once per frame
	void Update () {
        // This sets the queue on the shared material, so every renderer using that material is
        // affected. It is reapplied every frame in case something resets it.
        if (render != null && render.sharedMaterial != null)
        {
            //修改效果显示层级，每次刷新修改current shader queue用于渲染队列正确显示
            render.sharedMaterial.renderQueue = renderQueue;
        }
        
        // Stops after one frame only in play mode, so edit mode keeps applying changes to
        // renderQueue.
        if (runOnlyOnce && Application.isPlaying)
        {
            this.enabled = false;
        }
    }
}
