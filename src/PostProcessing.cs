/*
 * In OnRenderImage, Unity hands over the camera's rendered image. It is copied to the destination
 * through material when one is set, and copied unchanged otherwise.
 */
using UnityEngine;

public class PostProcessing : SafeBehaviour {

    #region Attributes

    [Tooltip ("Material to be applied when doing postprocessing.")]
	public Material material;

    #endregion

    #region Events

    private void OnRenderImage(RenderTexture source, RenderTexture destination) {
		if (material != null) {
			Graphics.Blit(source, destination, material);
		} else {
			Graphics.Blit(source, destination);
		}
	}
    #endregion
}
