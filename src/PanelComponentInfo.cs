/*
 * Fills a Text element with a readable description of one board cell. Given an index, it asks the
 * assigned GameEngine for the block and board at that cell and writes Korean labels for their type
 * codes, option codes and values. HideIndexInfo resets the panel to index -1. Nothing is shown
 * until gameEngine is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelComponentInfo : MonoBehaviour
{
    public Text infoText;
    public GameEngine gameEngine;
    /// <summary>
    /// -1 means no cell is shown; ShowIndexInfo sets it and HideIndexInfo resets it.
    /// </summary>
    public int index = -1;
    private string text = string.Empty;
    private int x, y;
    private Vector3 pos;

    public void ShowIndexInfo(int index)
    {
        if (gameEngine == null)
        {
            // Returns before index or the text changes, so the panel keeps its previous contents.
            return;
        }

        this.index = index;
        string info = "인덱스 : " + index + "\n";
        // Block and board are each optional; a null one adds nothing, so an empty cell shows only
        // the index line.
        Block block = gameEngine.GetBlock(index);

        if (block != null)
        {
            info += GetBlockDetail(block) + "\n";
        }
        
        Board board = gameEngine.GetBoard(index);

        if (board != null)
        {
            info += GetBoardDetail(board);
        }

        infoText.text = info;
    }

    public void HideIndexInfo()
    {
        index = -1;
        infoText.text = string.Format("인덱스 : {0}", index);
    }

    private string GetBlockDetail(Block block)
    {
        string blockString = string.Empty;

        // 블럭
        const string divider = ", ";
        // Only the listed type codes get a label, each ending with ", "; any other code, e.g. 4,
        // 5, 10 or 11, adds nothing.
        switch(block.type)
        {
            case 1:
                blockString = "일반패 : " + block.typeValue + "번" + divider;
                break;

            case 2:
                blockString = "양(미션패) : " + block.typeValue + "번" + divider;
                break;

            case 3:
                blockString = "1단 짚단 : " + block.typeValue + "번" + divider;
                break;

            case 6:
                blockString = "돌 : " + block.typeValue + "번" + divider;
                break;

            case 7:
                blockString = "생성기계 : " + block.typeValue + "번" + divider;
                break;

            case 8:
                blockString = "닭(미션패) : " + block.typeValue + "번" + divider;
                break;

            case 9:
                blockString = "턴추가패 : " + block.typeValue + "번" + divider;
                break;

			case 12:
				blockString = "소(미션패) : " + block.typeValue + "번" + divider;
				break;

            case 13:
                blockString = "토끼(미션패) : " + block.typeValue + "번" + divider;
                break;

            case 14:
                blockString = "2단 짚단 : " + block.typeValue + "번" + divider;
                break;

            case 15:
                blockString = "숨는 식물(블럭) : " + block.typeValue + "번" + divider;
                break;

            case 16:
                blockString = "묶는 식물 : " + block.typeValue + "번" + divider;
                break;

			case 17:
				blockString = "닌자 양(미션패) : " + block.typeValue + "번" + divider;
				break;
        }
        // Option 2, labelled as ice, is the only block option shown; its value is appended after
        // the type label.
        switch (block.option)
        {
            case 2:
                blockString += "얼음옵션 : " + block.optionValue + "번" + divider;
                break;
        }

        return blockString;
    }

    private string GetBoardDetail(Board board)
    {
        string boardString = string.Empty;													
        
        // 보드
        switch (board.type)
        {
            // Types 3, 4, 5 and 6 all produce the same belt label, so the text does not tell them
            // apart.
            case 1:
                boardString = "닭 둥지 : " + board.typeValue + "번" + ", ";
                break;

            case 2:
                boardString = "닭 방향전환 : " + board.typeValue + "번" + ", ";
                break;

            case 3:
            case 4:
            case 5:
            case 6:
                boardString = "벨트 : " + board.typeValue + "번" + ", ";
                break;

            case 7:
                boardString = "숨는 식물(보드) : " + board.typeValue + "번" + ", ";
                break;

            case 8:
                boardString = "닭 휴식처 : " + board.typeValue + "번" + ", ";
                break;
        }
        // 보드 옵션
        if (board.option.Count > 0)
        {
            // Each option code is checked with Contains, and its value is read from optionValue
            // under the same code, so codes 1, 2 and 1002 each need a matching optionValue entry;
            // other codes are ignored.
            if (board.option.Contains(1))
            {
                boardString += "워프 : " + board.optionValue[1] + "번" + ", ";
            }
            if (board.option.Contains(2))
            {
                boardString += "길 : " + board.optionValue[2] + "번" + ", ";
            }

            if (board.option.Contains(1002))
            {
                boardString += "닌자양 이동할구역 : " + board.optionValue[1002] + "번" + ", ";
            }

        }

        return boardString;
    }
}
