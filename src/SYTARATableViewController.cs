/*
 * Virtualised list on a Unity ScrollRect. Cells are grouped into blocks of _cellCountInBlock, one
 * block per row or column along the scroll axis, and only blocks that overlap the viewport have
 * live cells. Each Update reads the content position. It creates cells for blocks that came into
 * view, taken from _cellPool or cloned from _templateCell, and deactivates and pools the cells of
 * blocks that left. Subclasses fill cells through ResetCell. Cell count, block size, borders and
 * spacing all feed ResetContentSize, which sets _blockCount; visibility and positions depend on
 * that value.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;

public class SYTARATableViewController : SYTARABehaviour {

  #region Properties

  /// <summary>
  /// Cells per block across the scroll axis. It is used as a divisor, so it must be nonzero
  /// whenever layout is computed.
  /// </summary>
  public int _cellCountInBlock = 1;

  protected ScrollRect _scrollRect;
  protected RectTransform _rectTransform;
  protected RectTransform _contentRectTransform;

  public SYTARATableViewCell _templateCell;
  /// <summary>
  /// Inactive cells kept for reuse; CreateCellList pops from here before cloning the template.
  /// </summary>
  public Stack<SYTARATableViewCell> _cellPool = new Stack<SYTARATableViewCell>();

  public int _totalCellCount;
  protected int _blockCount;

  /// <summary>
  /// Keyed by block index; holds the active cells of each block that currently overlaps the
  /// viewport.
  /// </summary>
  public Dictionary<int, List<SYTARATableViewCell>> _enabledCellDic = new Dictionary<int, List<SYTARATableViewCell>>();

  /// <summary>
  /// Read through the properties below: x is the left padding, width the right, height the top and
  /// y the bottom.
  /// </summary>
  public Rect _border = new Rect(0, 0, 0, 0);
  public Vector2 _space = Vector2.zero;

  protected float _borderLeft { get { return _border.x; } }
  protected float _borderRight { get { return _border.width; } }
  protected float _borderTop { get { return _border.height; } }
  protected float _borderBottom { get { return _border.y; } }

  protected Vector3 _animatedPosition = Vector3.zero;

  #endregion



  #region MonoBehaviour



  /// <summary>
  /// Requires a ScrollRect on this object. Any cell or block count set in the inspector is applied
  /// here. Then the content pivot is moved to its top-left corner and the scroll is reset to the
  /// start.
  /// </summary>
  protected virtual void Awake() {

    _scrollRect = gameObject.GetComponent<ScrollRect>();
    _rectTransform = gameObject.GetComponent<RectTransform>();
    _contentRectTransform = _scrollRect.content.GetComponent<RectTransform>();
    _contentRectTransform.localPosition = new Vector3(0, 0, 0);

    _templateCell.Initialze();

    if( _totalCellCount > 0 ) {
      SetTotalCellCount(_totalCellCount);
    }
    if( _cellCountInBlock > 0 ) {
      SetCellCountInBlock(_cellCountInBlock);
    }
    _contentRectTransform.pivot = new Vector2(0.0f, 1.0f);
    SetScrollPostion(0);
  }

  /// <summary>
  /// Returns every active cell to the pool, recomputes the content size and repopulates the visible
  /// blocks, which reruns ResetCell on each. OnReload then reaches only blocks whose index was
  /// visible both before and after, because the keys were captured before the clear.
  /// </summary>
  public void Reload() {
    int i, j;
    var keys = new List<int>(_enabledCellDic.Keys);

    for( i = 0; i < keys.Count; i++ ) {
      if( _enabledCellDic.ContainsKey(keys[i]) == false ) {
        continue;
      }
      var l = _enabledCellDic[keys[i]];
      for( j = 0; j < l.Count; j++ ) {
        l[j].gameObject.SetActive(false);
        _cellPool.Push(l[j]);
      }
    }

    _enabledCellDic.Clear();
    ResetContentSize();
    UpdateCellStatus();

    for( i = 0; i < keys.Count; i++ ) {
      if( _enabledCellDic.ContainsKey(keys[i]) == false ) {
        continue;
      }
      var l = _enabledCellDic[keys[i]];
      for( j = 0; j < l.Count; j++ ) {
        l[j].OnReload();
      }
    }
  }

  /// <summary>
  /// Visibility is recomputed every frame, which also keeps IsScrolling current.
  /// </summary>
  protected virtual void Update() {
    UpdateCellStatus();
  }

  #endregion



  #region Util



  /// <summary>
  /// Content is never smaller than the viewport on either axis. The viewport's cross-axis size is
  /// then matched to the content: height for horizontal scrolling, width for vertical.
  /// </summary>
  public void SetContentSize(float width, float height) {
    _contentRectTransform.sizeDelta = new Vector2(Mathf.Max(width, _rectTransform.sizeDelta.x), Mathf.Max(height, _rectTransform.sizeDelta.y));
    if( _scrollRect.horizontal ) {
      _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, _contentRectTransform.sizeDelta.y);
    } else if( _scrollRect.vertical ) {
      _rectTransform.sizeDelta = new Vector2(_contentRectTransform.sizeDelta.x, _rectTransform.sizeDelta.y);
    }
  }

  /// <summary>
  /// axisPosition is a distance from the start, positive. Clamped to [-(content - viewport), 0]
  /// horizontally and [0, content - viewport] vertically; e.g. content 1000, viewport 400 gives -600..0 horizontally.
  /// </summary>
  public void SetScrollPostion(float axisPosition, float time = 0.0f, bool bounce = false) {
    // Completes any running scroll tween first, so it cannot keep moving the content after this
    // call.
    _contentRectTransform.transform.DOKill(true);
    var _t = _contentRectTransform.localPosition;
    if( _scrollRect.horizontal ) {
      axisPosition = -axisPosition;
      float x = Mathf.Clamp(axisPosition, -_contentRectTransform.sizeDelta.x + _rectTransform.sizeDelta.x, 0f);

      if( time > 0f ) {
        // The third argument snaps the tween to whole-number positions; OutBack overshoots the
        // target slightly before settling.
        var tweeen = _contentRectTransform.transform.DOLocalMoveX(x, time, true);
        if( bounce ) {
          tweeen.SetEase(Ease.OutBack);
        }
      } else {
        _t.x = x;
        _contentRectTransform.localPosition = _t;
      }
    } else if( _scrollRect.vertical ) {
      float y = Mathf.Clamp(axisPosition, 0f, _contentRectTransform.sizeDelta.y - _rectTransform.sizeDelta.y);

      if( time > 0f ) {
        var tweeen = _contentRectTransform.transform.DOLocalMoveY(y, time, true);
        if( bounce ) {
          tweeen.SetEase(Ease.OutBack);
        }
      } else {
        _t.y = y;
        _contentRectTransform.localPosition = _t;
      }
    }
  }

  public enum ERangeAnchor { FRONT, CENTER, BACK }

  /// <summary>
  /// Computes a scroll offset that puts the target cell's block at the viewport's front, centre or
  /// back. Vertical example: cell height 100, space 10, top border 20, viewport 400, index 7 with 2
  /// cells per block gives block 3. CENTER then yields 300 - 200 + 50 + 20 + 30 = 200, which
  /// SetScrollPostion clamps.
  /// </summary>
  public void ArrangeCell(int targetCellIndex = 0, ERangeAnchor standardAnchor = ERangeAnchor.CENTER, float time = 0f, bool bounce = false) {
    float contentPos = 0f;
    float range = 0f;

    switch( standardAnchor ) {
      case ERangeAnchor.FRONT:   range = 0f;   break;
      case ERangeAnchor.CENTER:  range = 0.5f; break;
      case ERangeAnchor.BACK:    range = 1f;   break;
    }

    var blockIndex = targetCellIndex / _cellCountInBlock;
    if( _scrollRect.horizontal ) {
      contentPos = _templateCell.rectSize.x * blockIndex - _rectTransform.sizeDelta.x * range + _templateCell.rectSize.x * range + _borderLeft + _space.x * blockIndex;
    } else if( _scrollRect.vertical ) {
      contentPos = _templateCell.rectSize.y * blockIndex - _rectTransform.sizeDelta.y * range + _templateCell.rectSize.y * range + _borderTop + _space.y * blockIndex;
    }

    SetScrollPostion(contentPos, time, bounce);
  }

  public void SetTotalCellCount(int totalCellCount) {
    _totalCellCount = totalCellCount;

    if( _templateCell == null ) {
      return;
    }
    ResetContentSize();
  }

  public void SetCellCountInBlock(int cellCountInBlock) {
    _cellCountInBlock = cellCountInBlock;

    if( _templateCell == null ) {
      return;
    }
    ResetContentSize();
  }

  /// <summary>
  /// Rounds the block count up: 10 cells at 3 per block gives 3, plus 1 for the remainder, so 4
  /// blocks. Each axis adds the cells, both borders and one gap fewer than the items on it. For
  /// example, 4 blocks of width 100 with spacing 10 and borders of 5 each give 400 + 10 + 30 = 440.
  /// </summary>
  protected void ResetContentSize() {
    _blockCount = _totalCellCount / _cellCountInBlock;
    if( _totalCellCount % _cellCountInBlock > 0 ) {
      _blockCount++;
    }

    if( _scrollRect.horizontal ) {
      SetContentSize(_templateCell.rectSize.x * _blockCount + _borderLeft + _borderRight + _space.x * (_blockCount - 1),
        _templateCell.rectSize.y * _cellCountInBlock + _borderTop + _borderBottom + _space.y * (_cellCountInBlock - 1));
    } else if( _scrollRect.vertical ) {
      SetContentSize(_templateCell.rectSize.x * _cellCountInBlock + _borderLeft + _borderRight + _space.x * (_cellCountInBlock - 1),
        _templateCell.rectSize.y * _blockCount + _borderTop + _borderBottom + _space.y * (_blockCount - 1));
    }
  }

  /// <summary>
  /// Every block holds _cellCountInBlock cells except the last, which holds the remainder. With 10
  /// cells at 3 per block, block 3 gets 1 cell; an exact multiple leaves the last block full.
  /// </summary>
  protected virtual List<SYTARATableViewCell> CreateCellList(int idx) {
    List<SYTARATableViewCell> list = new List<SYTARATableViewCell>();

    var itemCount = _cellCountInBlock;

    if( idx == _blockCount - 1 ) {
      itemCount = _totalCellCount % _cellCountInBlock;
      if( itemCount == 0 ) {
        itemCount = _cellCountInBlock;
      }
    }

    for( int i = 0; i < itemCount; i++ ) {
      SYTARATableViewCell cell = null;

      if( _cellPool.Count > 0 ) {
        cell = _cellPool.Pop();
      } else {
        // New clones are parented with worldPositionStays false, so they keep the template's local
        // transform values.
        cell = GameObject.Instantiate(_templateCell.gameObject).GetComponent<SYTARATableViewCell>();
        cell.transform.SetParent(_contentRectTransform.transform, false);
      }

      list.Add(cell);
      cell.gameObject.SetActive(true);
      // Pooled cells come back in whatever state an earlier index left them, so ResetCell has to
      // rewrite everything a cell displays.
      ResetCell(idx, i, ref cell);
    }

    return list;
  }

  /// <summary>
  /// Hook for subclasses to fill the cell at block majorIndex, slot minorIndex within that block;
  /// the base does nothing.
  /// </summary>
  protected virtual void ResetCell(int majorIndex, int minorIndex, ref SYTARATableViewCell cell) {
  }
  #endregion



  #region pivate method



  private void UpdateCellStatus() {
    if( _scrollRect.horizontal ) {
      UpdateCellStatusHrozontal();
    } else if( _scrollRect.vertical ) {
      UpdateCellStatusVertical();
    }
  }

  private void UpdateCellStatusHrozontal() {
    var x = _contentRectTransform.localPosition.x;
    var blockWidth = _templateCell.rectSize.x;
    var blockHeight = _templateCell.rectSize.y;
    var rectWidth = _rectTransform.sizeDelta.x;

    // posX가 update 돌때마다 변하는지 체크
    if( _lastContentPos != x ) {
      // _isScrolling is true exactly in the passes where the content moved since the previous
      // pass.
      _lastContentPos = x;
      _isScrolling = true;
    } else {
      _isScrolling = false;
    }

    for( int i = 0; i < _blockCount; i++ ) {
      // Block i spans from borderLeft + x + i*(width + space) to that value plus width, and is
      // visible when that span overlaps 0..rectWidth. Example: x = -250, width 100, no space or
      // border, viewport 300 makes blocks 2 to 5 visible (block 2 covers -50..50, block 6 starts
      // at 350).
      if( _borderLeft + x + (i + 1) * blockWidth + i * _space.x > 0 && _borderLeft + x + i * blockWidth + i * _space.x < rectWidth ) {
        if( _enabledCellDic.ContainsKey(i) == false ) {
          List<SYTARATableViewCell> block = CreateCellList(i);
          for( int j = 0; j < block.Count; j++ ) {
            RectTransform cellRect = block[j].GetComponent<RectTransform>();
            // Cells of a horizontal block stack downward, one cell height plus spacing apart, at z
            // -1.
            cellRect.localPosition = new Vector3(_borderLeft + i * blockWidth + _space.x * i, -j * blockHeight - _borderTop - _space.y * j, -1);
          }
          _enabledCellDic.Add(i, block);
        }
      } else if( _enabledCellDic.ContainsKey(i) == true ) {
        // A block that left the view returns its cells to the pool inactive, so they can serve
        // another index.
        for( int j = 0; j < _enabledCellDic[i].Count; j++ ) {
          _cellPool.Push(_enabledCellDic[i][j]);
          _enabledCellDic[i][j].gameObject.SetActive(false);
        }
        _enabledCellDic.Remove(i);
      }
    }
  }


  // 스크롤 할때만 체크하는 코드
  public bool IsScrolling {
    get {
      return _isScrolling;
    }
  }

  /// <summary>
  /// Content position from the previous visibility pass; the horizontal and vertical paths both
  /// read and write it.
  /// </summary>
  private float _lastContentPos;
  private bool _isScrolling = false;
  private void UpdateCellStatusVertical() {
    var y = _contentRectTransform.localPosition.y;
    var blockHeight = _templateCell.rectSize.y;
    var blockWidth = _templateCell.rectSize.x;
    var rectHeight = _rectTransform.sizeDelta.y;

    // posY가 update 돌때마다 변하는지 체크
    if( _lastContentPos != y ) {
      _lastContentPos = y;
      _isScrolling = true;
    } else {
      _isScrolling = false;
    }

    for( int i = 0; i < _blockCount; i++ ) {
      // Block i's top edge is y - borderTop - i*(height + space) and its bottom edge is one height
      // lower; it is visible while that span overlaps -rectHeight..0. Example: y = 250, height
      // 100, no space or border, viewport 300 makes blocks 2 to 5 visible.
      if( y - (i + 1) * blockHeight - i * _space.y - _borderTop < 0 && y - i * blockHeight - i * _space.y - _borderTop > -rectHeight ) {
        if( _enabledCellDic.ContainsKey(i) == false ) {
          List<SYTARATableViewCell> block = CreateCellList(i);
          for( int j = 0; j < block.Count; j++ ) {
            RectTransform cellRect = block[j].GetComponent<RectTransform>();
            // Cells of a vertical block run left to right along the row, one cell width plus
            // spacing apart.
            cellRect.localPosition = new Vector3(_borderLeft + blockWidth * j + _space.x * j, -i * blockHeight - _borderTop - _space.y * i, -1);
          }
          _enabledCellDic.Add(i, block);
        }
      } else if( _enabledCellDic.ContainsKey(i) == true ) {
        for( int j = 0; j < _enabledCellDic[i].Count; j++ ) {
          _cellPool.Push(_enabledCellDic[i][j]);
          _enabledCellDic[i][j].gameObject.SetActive(false);
        }
        _enabledCellDic.Remove(i);
      }
    }
  }

  #endregion

}
