/*
 * Tags a canvas object with the UI layer it belongs to.
 */
using UnityEngine;
using Utils.Components;

public class LayerCanvas : SafeBehaviour
{
    public UILayerEnum layer;
}
