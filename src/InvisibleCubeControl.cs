/*
 * Hides every renderer under topParent at start. WarpIn shows them again and sets the parent
 * Animator's WarpIn flag. Renderers are fetched again in WarpIn, so children added since start are
 * included.
 */
using UnityEngine;

public class InvisibleCubeControl : MonoBehaviour
{
    public GameObject topParent;
    private Renderer[] allRenderer;

    private void Start()
    {
        allRenderer = topParent.GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in allRenderer)
            rend.enabled = false;
    }

    public void WarpIn()
    {
        allRenderer = topParent.GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in allRenderer)
            rend.enabled = true;

        topParent.GetComponent<Animator>().SetBool("WarpIn", true);
    }
}
