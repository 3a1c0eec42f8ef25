/*
 * Lists artwork thumbnails as icon options. Each option is bound to a ShowArtworkCommand that
 * carries its unlock state and how many achievements are still missing. Thumbnails are scaled to
 * thumbnailSize, and locked ones are drawn with lockedMaterial. DisplayArtwork hides this menu
 * behind a shared pop-up created once in Initialize.
 */
using UnityEngine;

public class ArtworkSelectMenu : SubMenu
{
	public ArtworkInfo[] artwork;

	public ArtworkPopUp artworkPopUpPrefab;
	public IconOption artworkOptionPrefab;
	public TextMenuOption menuOptionPrefab;
    
	public float thumbnailSize;

    public Material lockedMaterial;

	private SaveManager _saveManager;
	private AchievementsManager _achievementsManager;

	private ArtworkPopUp _artworkPopUp;

	private const int HumanoidAchievementsNeeded = 3;
	private const int BeastAchievementsNeeded = 5;

	protected override void Initialize()
	{
		base.Initialize();
		_saveManager = Managers.Save;
		_achievementsManager = Managers.Achievements;

		_artworkPopUp = _canvasManager.CreateUI(UILayerEnum.Menu, artworkPopUpPrefab, false);
    }

    protected override void Start()
    {
		// Options are built before base.Start, because BaseMenu positions the option list only
		// once, while its flag is unset.
		for (int i = 0; i < artwork.Length; i++)
		{
			int achievementsNeeded;
			var unlocked = IsUnlocked(artwork[i], out achievementsNeeded);
			var icon = AddOptionFromPrefab(artworkOptionPrefab, new ShowArtworkCommand(this, artwork[i], unlocked, achievementsNeeded), false);

			var size = artwork[i].thumbnail.rect.size;
			// Scales the sprite rect so its longer side becomes thumbnailSize, keeping the aspect
			// ratio: a 200×100 sprite with thumbnailSize 64 becomes 1×0.5, then 64×32.
			size /= Mathf.Max(size.x, size.y);
			size *= thumbnailSize;

			icon.iconImage.rectTransform.sizeDelta = size;
			// relativeOffset is multiplied by the scaled height, so the offset is measured in
			// thumbnail heights.
			icon.iconImage.SetLocalPosition(artwork[i].relativeOffset * size.y);
			
            icon.iconImage.material = unlocked ? null : lockedMaterial;
		}

		AddBackOption(menuOptionPrefab);
		base.Start();
    }

    // It's not really currently an achievement-based menu, but at least the menu is displaying info based on achievements
    private bool IsUnlocked(ArtworkInfo artworkInfo, out int achievementsNeeded)
	{
		bool unlocked = true;
		achievementsNeeded = 0;

        switch (artworkInfo.artworkType)
        {
            case ArtworkInfo.ArtworkType.FullArtwork_Humanoid:
            case ArtworkInfo.ArtworkType.FullArtwork_Beast:
                achievementsNeeded = artworkInfo.artworkType == ArtworkInfo.ArtworkType.FullArtwork_Humanoid ? 
                    HumanoidAchievementsNeeded : BeastAchievementsNeeded;
                // Subtracts the achievements already unlocked for this calsatia. A humanoid piece
                // needs 3, so with 1 unlocked the result is 2 and the piece stays locked; with 5
                // unlocked the result is -2 and the piece unlocks.
                achievementsNeeded -= _achievementsManager.GetCalsatiaUnlockedAchievementCount(artworkInfo.calsatia);
                unlocked = achievementsNeeded <= 0;
                break;

            case ArtworkInfo.ArtworkType.PixelArtwork:
                unlocked = _saveManager.CompletedGameWith(artworkInfo.calsatia);
                break;
        }

        return unlocked;
    }

	public void DisplayArtwork(ArtworkInfo artwork)
	{
		_artworkPopUp.SetArtwork(this, artwork);
		_artworkPopUp.SetGameObjectActive(true);
		SetGameObjectActive(false);
	}

	public override MenuTypeEnum GetMenuType()
	{
		return MenuTypeEnum.Artwork;
	}
}
