// Stand-in for the ScrollSnapRect UI extension: a paged ScrollRect (pages = children of its content) with next/prev buttons and page icons.
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollSnapRect : MonoBehaviour
{
	public int startingPage = 0;
	public Sprite unselectedPage;
	public Sprite selectedPage;
	public Transform pageSelectionIcons;
	public Button nextBtn;
	public Button prevBtn;

	public int _currentPage;
	public int _pageCount;

	private RectTransform _container;
	private bool _buttonsHooked;

	// Reads the pages from the ScrollRect content and shows startingPage.
	public void Init(bool refresh)
	{
		_container = GetComponent<ScrollRect>().content;
		_pageCount = _container != null ? _container.childCount : 0;
		if (!_buttonsHooked)
		{
			_buttonsHooked = true;
			if (nextBtn != null) nextBtn.onClick.AddListener(NextScreen);
			if (prevBtn != null) prevBtn.onClick.AddListener(PreviousScreen);
		}
		SetPage(Mathf.Clamp(startingPage, 0, Mathf.Max(0, _pageCount - 1)));
	}

	private void NextScreen()
	{
		if (_currentPage < _pageCount - 1) SetPage(_currentPage + 1);
	}

	private void PreviousScreen()
	{
		if (_currentPage > 0) SetPage(_currentPage - 1);
	}

	// Moves the content so that the page sits where the view is, and marks its icon.
	private void SetPage(int page)
	{
		_currentPage = page;
		if (_pageCount > 0)
		{
			Vector3 pagePos = _container.GetChild(page).localPosition;
			_container.anchoredPosition = new Vector2(-pagePos.x, -pagePos.y);
		}
		if (pageSelectionIcons == null) return;
		for (int i = 0; i < pageSelectionIcons.childCount; i++)
		{
			Image icon = pageSelectionIcons.GetChild(i).GetComponent<Image>();
			if (icon != null) icon.sprite = (i == page) ? selectedPage : unselectedPage;
		}
	}
}
