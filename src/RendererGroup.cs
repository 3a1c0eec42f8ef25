/*
 * Fans material, colorization, outline, sorting and visibility changes out to an owner's main
 * sprite renderer and every SubRenderer beneath it. Each operation first prunes sub-renderers that
 * have been destroyed. Initialize can be called again to re-gather renderers after the hierarchy
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class RendererGroup {
	private SpriteRenderer _mainRenderer;
	private readonly List<SubRenderer> _subRenderers = new List<SubRenderer>();

	#region Constructors

	public RendererGroup(SafeBehaviour owner) {
		Initialize(owner);
	}

	#endregion

	#region Public Methods

	public void Initialize(SafeBehaviour owner) {
		_mainRenderer = owner.GetSpriteRenderer();
		_subRenderers.Clear();
		// Passing true also collects sub-renderers on inactive children.
		_subRenderers.AddRange(owner.GetComponentsInChildren<SubRenderer>(true));
	}

	private void UpdateRenderers() {
		// The loop iterates backwards so RemoveAt doesn't skip the element that shifts into the
		// removed slot.
		for (int i = _subRenderers.Count - 1; i >= 0; i--) {
			if (_subRenderers[i].IsNull()) _subRenderers.RemoveAt(i);
		}
	}

	public void SetMaterial(Material material) {
		UpdateRenderers();
		if (_mainRenderer != null) _mainRenderer.material = material;
		for (int i = 0; i < _subRenderers.Count; i++) {
			_subRenderers[i].SetMaterial(material);
		}
	}

	public Material GetMaterial() {
		Material material = null;
		UpdateRenderers();
		if (_mainRenderer != null) {
			material = _mainRenderer.material;
		} else {
			// The main renderer wins. Otherwise the increment step fetches each sub-renderer's
			// material in turn and the loop stops at the first non-null one; null is returned when
			// there are none.
			for (int i = 0; i < _subRenderers.Count && material == null; material = _subRenderers[i].GetMaterial(), i++);
		}

		return material;
	}

	public void ClearColorization(ColorizeType type) {
		// Clearing a colorization means white at strength 0.
		Colorize(type, Colors.White, 0);
	}

	public void ClearColorizations() {
		ClearColorization(ColorizeType.Tint);
		ClearColorization(ColorizeType.Replace);
		ClearColorization(ColorizeType.Overlay);
	}

	public void Colorize(ColorizeType type, Color color, float strength) {
		UpdateRenderers();
		if (_mainRenderer != null) _mainRenderer.Colorize(type, color, strength);
		for (int i = 0; i < _subRenderers.Count; i++) {
			_subRenderers[i].Colorize(type, color, strength);
		}
	}

	public void SetOutline(Color color, int width, float roundness = 1) {
		UpdateRenderers();
		if (_mainRenderer != null) _mainRenderer.material.SetOutline(color, width, roundness);
		for (int i = 0; i < _subRenderers.Count; i++) {
			_subRenderers[i].SetOutline(color, width, roundness);
		}
	}

	public void SetZ(int sortingLayerID, int sortingOrder) {
		UpdateRenderers();

		// Set main renderer's Z
		if (_mainRenderer != null) _mainRenderer.SetZ(sortingLayerID, sortingOrder);

		// Set sub-renderers' Z
		for (int i = 0; i < _subRenderers.Count; i++) {
			// Sub-renderers with inheritDepth off keep their own sorting.
			if (_subRenderers[i].inheritDepth)
				_subRenderers[i].SetZ(sortingLayerID, sortingOrder);
		}
	}

	public void SetVisible(bool visible) {
		UpdateRenderers();
		if (_mainRenderer != null) _mainRenderer.enabled = visible;
		for (int i = 0; i < _subRenderers.Count; i++) {
			_subRenderers[i].SetVisible(visible);
		}
	}

	#endregion
}
