/*
 * Sets this renderer's material render queue to renderOrder once in Start; a higher queue value
 * draws later.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {

    public int renderOrder = 2000;

    void Start() {
        renderer.material.renderQueue = renderOrder;
    }
}
