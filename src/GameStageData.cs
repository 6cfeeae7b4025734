/*
 * Serializable data for one stage. GameStageData holds counts, three star values and dictionaries
 * that map integer keys to block and board layouts. Those layouts are built from the
 * ComponentInfo, ComponentOptionInfo and GroupInfo structs, which have no logic beyond
 * construction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public struct ComponentOptionInfo
{
  public List<int> option;
  public Dictionary<int, int> optionValue;

  /// <summary>
  /// Use this instead of new ComponentOptionInfo() or default, which leave both collections null
  /// because a struct's reference fields default to null.
  /// </summary>
  public static ComponentOptionInfo Create()
  {
    return new ComponentOptionInfo()
    {
      option = new List<int>(),
      optionValue = new Dictionary<int, int>(),
    };
  }
}

[Serializable]
public struct GroupInfo
{
  public List<int> groupNumbers;
  public Dictionary<int, int> groupIndexes;

  /// <summary>
  /// As with ComponentOptionInfo, this is how to get a GroupInfo whose list and dictionary are
  /// non-null.
  /// </summary>
  public static GroupInfo Create()
  {
    return new GroupInfo()
    {
      groupNumbers = new List<int>(),
      groupIndexes = new Dictionary<int, int>(),
    };
  }
}

[Serializable]
public struct ComponentInfo
{
  public int type;
  public int typeValue;

  /// <summary>
  /// Both values default to -1 when omitted.
  /// </summary>
  public ComponentInfo(int type = -1, int typeValue = -1)
  {
    this.type = type;
    this.typeValue = typeValue;
  }
}

[Serializable]
public class GameStageData
{
  /// <summary>
  /// Every scalar field starts at -1 rather than 0 until it is assigned.
  /// </summary>
  public int stage = -1;
  public int turnCount = -1;
  public int missionCount = -1; //20150409

  public int star1 = -1;
  public int star2 = -1;
  public int star3 = -1;

  public int mission = -1;
  public int blockSetCount = -1;

  public Dictionary<int, ComponentInfo> blockPattern = new Dictionary<int, ComponentInfo>(); // key=position
  public Dictionary<int, ComponentInfo> blockOptionPattern = new Dictionary<int, ComponentInfo>(); // key=mapNumber
  public Dictionary<int, ComponentInfo> boardPattern = new Dictionary<int, ComponentInfo>(); // key=position
  public Dictionary<int, ComponentOptionInfo> boardOptionPattern = new Dictionary<int, ComponentOptionInfo>(); // key=mapNumber

  /// <summary>
  /// These dictionaries start empty and non-null, so a freshly constructed stage can be enumerated
  /// without null checks even if it uses none of them.
  /// </summary>
  public Dictionary<int, int> createBlocksPattern = new Dictionary<int, int>();
  public Dictionary<int, int> chickenBlocksPattern = new Dictionary<int, int>();
  public Dictionary<int, int> ninjaSheepBlocksPattern = new Dictionary<int, int>();
  public Dictionary<int, int> warpBoardsPattern = new Dictionary<int, int>();
  public Dictionary<int, GroupInfo> beltBoardsPattern = new Dictionary<int, GroupInfo>();

  public Dictionary<int, int> ninjaSheepBoardsPattern = new Dictionary<int, int>();
}
