/*
 * Shows or hides the canvas manager's full-screen filter, tinted with color.
 */
using UnityEngine;

public class ScreenFilter : SafeBehaviour {

	#region Attributes

	public Color color;

	#endregion

	#region Inner Variables

	private CanvasManager _canvasManager;

	#endregion

	#region Unity Methods

	protected override void Initialize() {
		base.Initialize();

		_canvasManager = Managers.Canvas;
	}
	#endregion

	#region Public Methods

	public void ShowFilter() {
		_canvasManager.ShowFullScreenFilter(color);
	}

	public void HideFilter() {
		_canvasManager.HideFullScreenFilter();
	}
    #endregion
}
