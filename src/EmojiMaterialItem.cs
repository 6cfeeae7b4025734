/*
 * Shows one crafting material. init activates the matching icon and sets the localized name, then
 * finds the material's static item record and writes a description naming the episode it drops in,
 * using GetEpisodeNum.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EmojiMaterialItem : UIBehaviour
{

    public Text materialName;
    public Text materialDesc;

    // 순서 맞추기 이펙트, 아이스크림, 헤드폰, 스피커, 피치, 방귀
    public GameObject[] resources; // effect, icecream, hadphone, speaker, pitch, fart

	public void init(int itemID)
	{
        for (int i = 0; i < resources.Length; ++i)
        {
            resources[i].SetActive(false);
        }

        // itemID is a zero-based index into resources; the item id is that index plus
        // RESOURCE_START_ID + 1.
        resources[itemID].SetActive(true);

        int id = itemID + EmojiManager.RESOURCE_START_ID + 1;

        materialName.text = string.Format("NAME_MATERIAL_{0}", id).Locale();

        var itemList = new List<ServerStatic.Item>(Statics.Instance.item.Values);
        for (int i = 0; i < itemList.Count; ++i)
        {
            ServerStatic.Item tempItem = itemList[i];
            if (tempItem.id == id && tempItem.type == 8)
            {
                // drop_value must split into exactly three parts, the first being a chapter
                // number; otherwise the description is left unchanged.
                var drop_value = tempItem.drop_value.Split(':');
                if (drop_value.Length == 3)
                {
                    int episode_num = GetEpisodeNum(int.Parse(drop_value[0]));
                    materialDesc.text = ELocale.DESC_MATERIAL_COLLECT.ToString().Locale(episode_num);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the episode_num of the last episode whose chapter_num matches, checking keys 0 to
    /// Count-1 only, or 1 when none matches.
    /// </summary>
    int GetEpisodeNum(int chapterNum)
    {
        int num = 1;
        for (int i = 0; i < Statics.Instance.episode.Count; i++)
        {
            if (!Statics.Instance.episode.ContainsKey(i))
                continue;

            var chapter_num = Statics.Instance.episode[i].chapter_num;
            if (chapter_num == chapterNum)
            {
                num = Statics.Instance.episode[i].episode_num;
            }
        }

        return num;
    }
}
