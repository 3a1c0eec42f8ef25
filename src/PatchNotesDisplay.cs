/*
 * A menu panel that pages through patch-note text files. Horizontal input changes the version and
 * vertical input changes the page. Each version change rebuilds a TextPaginator from the current
 * text box and re-reads the chosen file into a PatchNotes. A resolution change repaginates one
 * frame later. Dismiss re-enables the parent menu that Open hid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PatchNotes {
	public string name;
	public List<string> pages = new List<string>();

	/// <summary>
	/// The file must contain a newline: the text before the first one becomes the title and the
	/// rest is paginated.
	/// </summary>
	public PatchNotes(TextAsset file, TextPaginator paginator) {
		string data = file.text;
		int endLineIndex = data.IndexOf("\n");
		this.name = data.Substring(0, endLineIndex);
		string notes = data.Substring(endLineIndex+1);
		this.pages = paginator.Paginate(notes);
	}
}

public class PatchNotesDisplay : PoolObject {
	public TextAsset[] patchNotesFiles;
	public TextPaginator.TitleType[] titleTypes;
	public Text leftArrow;
	public Text titleText;
	public Text rightArrow;
	public Text patchNotesText;
	public Text pageCountText;
	public Text pageArrowsText;
	public Text dismissText;

	private BaseMenu _parentMenu;
	private AllInputs _allInputs;
	private MenuInputDirection _horizontal = new MenuInputDirection();
	private MenuInputDirection _vertical = new MenuInputDirection();
	private PatchNotes _patchNotes;
	private int _versionIndex;
	private int _pageIndex;
	
	protected override void Initialize() {
		base.Initialize();
		_allInputs = Managers.Input.GetAllInputs();
		// The handler ignores the event argument and only repaginates when the text is visible.
		Managers.Event.onResolutionChanged += x => OnResolutionChanged();
	}

	public void Open(BaseMenu parentMenu) {
		EnsureInitialized();
		_parentMenu = parentMenu;
		_parentMenu.SetGameObjectActive(false);
		SetGameObjectActive(true);
		_versionIndex = 0;
		_pageIndex = 0;
		dismissText.text = UIStrings.ClosePrompt;
		OnVersionSelected();
	}

	protected void Update() {
		if (_allInputs.DequeueDismiss() != null) {
			Dismiss();
			return;
		}

		ProcessVersionNavigation();
		ProcessPageNavigation();
	}

	private void ProcessVersionNavigation() {
		// MenuInputDirection turns the raw axis into a step. The new index is then clamped to the
		// file range, so pushing past either end does nothing and plays no sound.
		_horizontal.Update(_allInputs.GetAxes().x);	
		int prevVersion = _versionIndex;
		_versionIndex += _horizontal.GetValue();
		_versionIndex = _versionIndex.Cap(0, patchNotesFiles.Length - 1);
		if (prevVersion != _versionIndex) {
			Managers.Audio.PlayMenuMoveSound();
			OnVersionSelected();
		}
	}

	private void ProcessPageNavigation() {
		_vertical.Update(_allInputs.GetAxes().y);	
		int prevPage = _pageIndex;
		// Subtracting makes up input (positive y) go to the previous page.
		_pageIndex -= _vertical.GetValue();
		_pageIndex = _pageIndex.Cap(0, _patchNotes.pages.Count - 1);
		if (prevPage != _pageIndex) {
			Managers.Audio.PlayMenuMoveSound();
			OnPageSelected();	
		}
	}

	private void OnVersionSelected() {
		// A new version always opens on its first page.
		_pageIndex = 0;
		Repaginate();
		titleText.text = _patchNotes.name;

		leftArrow.enabled = _versionIndex > 0;
		rightArrow.enabled = _versionIndex < patchNotesFiles.Length - 1;
	}

	private void Repaginate() {
		TextPaginator paginator = new TextPaginator(patchNotesText, titleTypes);
		// Index 0 maps to the last file in the array, so the array runs oldest to newest and the
		// newest opens first. For example, with 5 files, index 0 reads file 4.
		int selectedIndex = patchNotesFiles.Length - (1 + _versionIndex);
		_patchNotes = new PatchNotes(patchNotesFiles[selectedIndex], paginator);
		// The page index is clamped here because a resolution change can leave fewer pages than
		// before.
		_pageIndex = _pageIndex.Cap(0, _patchNotes.pages.Count - 1);
		OnPageSelected();
	}

	private void OnPageSelected() {
		int maxPages = _patchNotes.pages.Count;
		patchNotesText.text = _patchNotes.pages[_pageIndex];
		pageCountText.text = string.Format(TutorialStrings.PageCount, _pageIndex + 1, maxPages);
		
		// Shows "[up]" unless on the first page and "[down]" unless on the last, with the two
		// separated by a newline.
		string arrows = _pageIndex == 0 ? string.Empty : "[up]";
		if (_pageIndex < maxPages - 1) {
			if (arrows != string.Empty) {
				arrows += "\n";
			}
			arrows += "[down]";
		}
		pageArrowsText.text = arrows;
	}

	private void Dismiss() {
		Managers.Haptics.OnMenuCommand(CommandResultEnum.Ok, InputMethodEnum.Undefined);
		_parentMenu.SetGameObjectActive(true);
		SetGameObjectActive(false);
	}

	private void OnResolutionChanged() {
		if (patchNotesText.isActiveAndEnabled) {
			// The text is blanked and repagination is deferred one frame. The paginator reads the
			// text rect and font metrics at that later moment.
			patchNotesText.text = string.Empty;
			StartCoroutine(TimeUtils.DoAfterFrames(() => {
				Repaginate();
			}, 1));
		}
	}
}
