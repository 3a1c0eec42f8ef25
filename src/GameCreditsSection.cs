/*
 * Fills one credits section with a title and content text chosen by section kind and lays the
 * content under the title. It reports the section's height so a caller can stack sections one
 * after another. Initialize has to run before GetHeight, which otherwise returns zero.
 */
using UnityEngine.UI;

/// <summary>
/// Section of game credits. Display a title and some content for each section.
/// </summary>
public class GameCreditsSection : PoolObject
{
	// Members

	public Text titleText;
	public Text contentText;

	public float titleContentSeparation = 1f;
	public float interSectionSeparation = 2f;

	private float _height;

	// PoolObject

	public void Initialize(GameCreditsSectionEnum section, float displacement)
	{
		// Displacement is in tenths of local units: a displacement of 3 puts the section 30 units
		// down.
		this.transform.localPosition = UnityEngine.Vector2.down * displacement * 10f;

		titleText.text = GetSectionName(section);
		contentText.text = GetSectionContent(section);

		float titleHeight = titleText.GetTextSize().y + this.titleContentSeparation;
		float contentHeight = contentText.GetTextSize().y + this.interSectionSeparation;

		contentText.transform.localPosition = UnityEngine.Vector2.down * titleHeight;

		// The height is scaled back by 0.1 to match the displacement units. For example, a title
		// of 8 + 1 and content of 20 + 2 give (9 + 22) × 0.1 = 3.1.
		this._height = (titleHeight + contentHeight) * 0.1f;
	}

	// Public methods

	public float GetHeight()
	{
		return this._height;
	}

	// Private methods

	private string GetSectionName(GameCreditsSectionEnum section)
	{
		string name = "";

		switch (section)
		{
			case GameCreditsSectionEnum.CreatedBy:
				name = CreditsStrings.CreatedBySectionName;
				break;

			case GameCreditsSectionEnum.Artwork:
				name = CreditsStrings.ArtworkSectionName;
				break;

			case GameCreditsSectionEnum.Music:
				name = CreditsStrings.MusicSectionName;
				break;

			case GameCreditsSectionEnum.RalvefenLogo:
				name = CreditsStrings.RalvefenLogoSectionName;
				break;

			case GameCreditsSectionEnum.Testing:
				name = CreditsStrings.TestingSectionName;
				break;

			case GameCreditsSectionEnum.SpecialThanks:
				name = CreditsStrings.SpecialThanksSectionName;
				break;
		}

		// Sections without a case here get an empty title.
		return name;
	}

	private string GetSectionContent(GameCreditsSectionEnum section)
	{
		var content = string.Empty;

		switch (section)
		{
			case GameCreditsSectionEnum.CreatedBy:
				content = "Alex Rivera Moreno";
				break;

			case GameCreditsSectionEnum.Artwork:
				content = "Sam Porter (www.artist-portfolio.example)";
				break;

			case GameCreditsSectionEnum.Music:
				content = "Chris Holden (www.music-library.example)\n";
				break;

			case GameCreditsSectionEnum.RalvefenLogo:
				content = "Pat Lindqvist (@logo_designer)\n";
				break;

			case GameCreditsSectionEnum.Testing:
				content = "Sam Porter\nRobin 'Tester' Vance Hale\nNova\nTerry Bloom\nMorgan Reyes\nDana 'Pixel' Quinn\nLee Farrow\nKim Osgood\nR. T. Calloway\nJamie 'Gamma' Stroud\n";
				break;

			case GameCreditsSectionEnum.SpecialThanks:
				content = "Avery Lund\nCasey Marsh\nDrew Kepler\nQuinn Harlow\n\n" + CreditsStrings.RatonCredits;
				break;
		}

		// Unlisted sections likewise get empty content. Trailing newlines in the content add to
		// its measured height.
		return content;
	}
}
