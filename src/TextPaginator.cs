/*
 * Splits plain text into pages that fit a UI Text box, estimating capacity from the box size and
 * font metrics. The constructor sets lines per page from the rect height divided by the font size,
 * and characters per line from the rect width divided by the average vowel advance. Paginate walks
 * the lines with a cursor held in fields, skipping blank lines between pages. CreatePage adds
 * lines, styling title lines with rich-text size and colour tags, until the next line would not
 * fit or a title would start late on the page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextPaginator {
	/// <summary>
	/// A title starts a new page once 60% of the page is used. For example, with 15 lines per page,
	/// that happens after 9 lines.
	/// </summary>
	private const float MinSpaceRatioForTitle = 0.4f;

	private int _fontSize;
	private int _charactersPerLine;
	private int _linesPerPage;
	private TitleType[] _titleTypes;
	
	private string[] _lines;
	private List<string> _pages;
	private int _lineIndex;

	public TextPaginator(Text textComponent, TitleType[] titleTypes) {
		_titleTypes = titleTypes;

		Rect textRect = textComponent.rectTransform.rect;
		_fontSize = textComponent.fontSize;
		// A font size of 0 or below falls back to the font's own default size.
		if (_fontSize <= 0) {
			_fontSize = textComponent.font.fontSize;
		}

		// For example, a 300-high rect with a font size of 20 gives 15 lines.
		_linesPerPage = (int)(textRect.height / _fontSize);
		// If no vowel glyph is found the width is 0, and wrapped lines are then not counted.
		float averageCharacterWidth = GetAverageCharacterWidth(textComponent, "aeiou");
		_charactersPerLine = averageCharacterWidth > 0 ? (int)(textRect.width / averageCharacterWidth) : int.MaxValue;
	}

	// Yes, this is the closest I could get to the real value
	// The vowels should take up the middle two lines
	private float GetAverageCharacterWidth(Text text, string characters) {
		int charCount = 0;
		float totalAdvance = 0;
		// Glyphs must be requested into the font texture before GetCharacterInfo can report them.
		text.font.RequestCharactersInTexture(characters, text.fontSize, text.fontStyle);
		foreach (char character in characters.ToCharArray()) {
			CharacterInfo cInfo;
			if (text.font.GetCharacterInfo(character, out cInfo, text.fontSize, text.fontStyle)) {
				totalAdvance += cInfo.advance;
				charCount++;
			}
		}

		if (charCount <= 0) {
			return 0;
		}
		return (totalAdvance / charCount);
	}

	public List<string> Paginate(string patchNotes) {
		_lines = patchNotes.Split('\n');
		_lineIndex = 0;
		_pages = new List<string>();

		SkipBlankLines();
		while (_lineIndex < _lines.Length) {
			CreatePage();
			SkipBlankLines();
		}

		return _pages;
	}

	private void CreatePage() {
		string page = string.Empty;
		int pageLines = 0;
		// The do-while always adds at least one line, so a line taller than a page still advances
		// the cursor instead of looping forever.
		do {
			string line = _lines[_lineIndex];

			TitleType type = GetCurrentLineTitleType();
			if (type != null) {
				// The prefix is removed and the size becomes the factor times the base size. For
				// example, 1.5 × 20 gives 30.
				line = string.Format("<size={0}><color=#{1}>{2}</color></size>", type.textSizeFactor * _fontSize, ColorUtility.ToHtmlStringRGB(type.textColor), line.Substring(type.prefix.Length));
			}
			page += line + "\n";

			pageLines += GetCurrentLineHeight();
			_lineIndex++;
		} while (!ShouldEndPage(pageLines));	// Last statement executed before loop condition

		_pages.Add(page);
	}

	private bool ShouldEndPage(int currentPageLines) {
		// The cursor already points at the next line here. The page ends at the end of the text,
		// when that line would reach or pass the page height, or when it is a title and the page
		// is past the title threshold.
		return _lineIndex >= _lines.Length
		    || currentPageLines + GetCurrentLineHeight() >= _linesPerPage
			|| (GetCurrentLineTitleType() != null && currentPageLines >= _linesPerPage * (1 - MinSpaceRatioForTitle)); 
	}

	private void SkipBlankLines() {
		while (_lineIndex < _lines.Length && _lines[_lineIndex].Trim().Equals(string.Empty)) {
			_lineIndex++;
		}
	}

	private TitleType GetCurrentLineTitleType() {
		string line = _lines[_lineIndex];
		TitleType type = null;
		if (_titleTypes != null) {
			// The first matching prefix wins, so order matters, and an empty prefix matches every
			// line.
			for (int i = 0; i < _titleTypes.Length && type == null; i++) {
				if (line.StartsWith(_titleTypes[i].prefix)) {
					type = _titleTypes[i];
				}
			}
		}
		return type;
	}
	
	private int GetCurrentLineHeight() {
		TitleType titleType = GetCurrentLineTitleType();
		int lines = titleType == null ? 1 : titleType.lineHeight;
		int remainingCharacterCount = _lines[_lineIndex].Length;
		// Counts wrapped lines. For example, 130 characters at 60 per line adds two lines to the
		// base height.
		while (remainingCharacterCount > _charactersPerLine) {
			remainingCharacterCount -= _charactersPerLine;
			lines++;
		}
		return lines;
	}

	[System.Serializable]
	public class TitleType {
		public string prefix;
		public float textSizeFactor;
		public Color textColor;
		public int lineHeight;
	}
}
