/*
 * Chooses render materials for projectiles and lightning by who fired them, and keeps
 * warning-colored variants in step with the warning color preference. The elite and enemy
 * lightning materials are runtime copies of the inspector assets, so they can be recolored.
 * Outlined variants are created lazily per base material and cached. A warning color change
 * recomputes every cached outline and both lightning palettes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileManager : BaseManager {
	/// <summary>
	/// This is the number of color replacement slots rewritten in each lightning palette.
	/// </summary>
	private const int LightningPaletteColors = 5;
	private const float LightningWarningBrightness = 0.700f;
	private const float LightningWarningSaturation = 0.21f;

	public Material eliteProjectileMaterial;
	public Material mindControlledProjectileMaterial;
	public Material enemyLightningMaterial;
	public Material mindControlledLightningMaterial;
	
	private PreferencesManager _preferencesManager;
	
	private Material _eliteMaterial;
	private Material _enemyLightningMaterial;
	private Material _enemyLightningWarningMaterial;
	
	private Dictionary<Material, Material> _outlineVariants = new Dictionary<Material, Material>();
	
	protected override void Initialize() {
		base.Initialize();

		_preferencesManager = Managers.Preferences;
		
		CreateProjectileMaterials();
		Managers.Event.onPreferenceChanged += OnPreferenceChanged;
	}

	private void CreateProjectileMaterials() {
		_eliteMaterial = new Material(eliteProjectileMaterial);
		
		_enemyLightningMaterial = new Material(enemyLightningMaterial);
		// Both lightning materials start from the same asset and differ only in the mix applied by
		// OnWarningColorChanged, which also runs here to give them their first colors.
		_enemyLightningWarningMaterial = new Material(enemyLightningMaterial);

		OnWarningColorChanged();
	}

	private void OnPreferenceChanged(PreferenceEnum preference) {
		if (preference == PreferenceEnum.WarningColor) {
			OnWarningColorChanged();
		}
	}

	private void OnWarningColorChanged() {
		Color color = _preferencesManager.GetWarningColor();
		foreach (Material material in _outlineVariants.Values) {
			material.SetOutline(color);
		}
		// Each color takes the warning color's hue, while saturation and value become geometric
		// means of the original and warning values; for example, s1 0.8 and s2 0.2 give sqrt(0.16)
		// = 0.4.
		ColorizePalette(_enemyLightningMaterial, LightningPaletteColors, color, (float h1, float s1, float v1, float h2, float s2, float v2)  => {
			return Color.HSVToRGB(h2, Mathf.Sqrt(s1 * s2), Mathf.Sqrt(v1 * v2));
		});
		// The warning variant scales the products before the root, so the same s1 0.8 and s2 0.2
		// give sqrt(0.8*0.2*0.21) ≈ 0.18, making it paler and darker.
		ColorizePalette(_enemyLightningWarningMaterial, LightningPaletteColors, color, (float h1, float s1, float v1, float h2, float s2, float v2)  => {
			return Color.HSVToRGB(h2, Mathf.Sqrt(s1 * s2 * LightningWarningSaturation), Mathf.Sqrt(v1 * v2 * LightningWarningBrightness));
		});
	}
	
	private void ColorizePalette(Material material, int paletteCount, Color colorizeColor, MixHSVDelegate mixFunction) {
		Color.RGBToHSV(colorizeColor, out float h2, out float s2, out float v2);

		for (int i = 0; i < paletteCount; i++) {
			// Only the replacement target changes. The source color stays, so every recolor mixes
			// against the same source.
			material.GetColorReplacement(i, out Color from, out Color to);
			Color.RGBToHSV(from, out float h1, out float s1, out float v1);
			material.SetColorReplacement(i, from, mixFunction(h1, s1, v1, h2, s2, v2));
		}
	}

	private delegate Color MixHSVDelegate(float h1, float s1, float v1, float h2, float s2, float v2);

	public Material GetProjectileMaterial(BaseProjectile projectile) {
		Material material;
		ActorEntity entity = GetEntity(projectile);
		// Precedence is mind control, then an emplacement palette inherited from the root entity,
		// then elite, then the projectile's default. The warning outline is then layered onto
		// whichever was chosen.
		if (entity != null && entity.IsMindControlled()) {
			material = mindControlledProjectileMaterial;
		} else if (entity != null && projectile.InheritEmplacementPalette()) {
			material = entity.GetActiveForm().GetProjectileMaterial();
		} else if (projectile.IsElite()) {
			material = _eliteMaterial;
		} else {
			material = projectile.GetDefaultMaterial();
		}
		
		if (projectile.HasWarningOutline()) {
			material = GetOutlinedMaterial(material, projectile);
		}
		
		return material;
	}

	private ActorEntity GetEntity(BaseProjectile projectile) {
		return projectile.GetRootDamageSource(false) as ActorEntity;
	}

	private Material GetOutlinedMaterial(Material material, BaseProjectile projectile) {
		// There is one outlined copy per base material, shared by every projectile using that
		// material.
		if (!_outlineVariants.TryGetValue(material, out Material outlineVariant)) {
			if (material.CanSetOutline()) {
				outlineVariant = new Material(material);
				outlineVariant.SetOutline(_preferencesManager.GetWarningColor());
				_outlineVariants.Add(material, outlineVariant);
			}
			else {
				Log.Err($"Can't set outline to material {material.name} of projectile {projectile.name}; make sure it uses the Actor shader.");
				// The material falls back to the unoutlined version, so the projectile still
				// renders.
				outlineVariant = material;
			}
		}
		return outlineVariant;
	}

	public Material GetLightningMaterial(Lightning lightning) {
		Material material;
		ActorEntity entity = GetEntity(lightning);
		if (entity != null && entity.IsMindControlled()) {
			material = mindControlledLightningMaterial;
		} else if (lightning.GetFaction() != FactionEnum.Players) {
			material = _enemyLightningMaterial;
		} else {
			material = lightning.GetDefaultMaterial();
		}
		return material;
	}

	public Material GetLightningWarningMaterial() {
		return _enemyLightningWarningMaterial;
	}
}
