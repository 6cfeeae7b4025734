/*
 * Fills one row of the mix info list from a gacha reward record. init shows the two ingredient
 * grades given by the product id, then SetPercent shows the chances for each result grade. The
 * result panel is chosen by how many of the bronze, silver and gold rates are above zero. Its rows
 * are filled in bronze, silver, gold order, with zero rates skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static EmojiManager;

public class EmojiMixInfoItem : UIBehaviour
{
    /// <summary> 1 - B, 2 - S, 3 - G 순서</summary>
    [SerializeField] Image[] gradeImgs;

    [SerializeField] Image frontGrade;
    [SerializeField] Image secondGrade;
    [SerializeField] Text frontGradeText;
    [SerializeField] Text secondGradeText;


    /// <summary>
    /// Result panels for one, two or three possible grades; SetPercent activates only the one
    /// matching the count of nonzero rates and does not hide the others.
    /// </summary>
    [SerializeField] GameObject oneObject;
    [SerializeField] GameObject twoObject;
    [SerializeField] GameObject threeObject;

    [SerializeField] Image oneGrade0;
    [SerializeField] Text onePercent0;
    [SerializeField] Image twoGrade0;
    [SerializeField] Text twoPercent0;
    [SerializeField] Image twoGrade1;
    [SerializeField] Text twoPercent1;

    [SerializeField] Image threeGrade0;
    [SerializeField] Text threePercent0;
    [SerializeField] Image threeGrade1;
    [SerializeField] Text threePercent1;
    [SerializeField] Image threeGrade2;
    [SerializeField] Text threePercent2;


    /// <summary>
    /// Each MIX_ product id names its two ingredient grades, e.g. MIX_BS shows the bronze sprite
    /// and a B label first, and the silver sprite and an S label second. An id outside these six
    /// leaves both ingredient displays as they were, while the rates are still shown.
    /// </summary>
    public void init(ServerStatic.GachaReward reward)
    {
        ProductID productID = (ProductID)reward.product_id;
        switch (productID)
        {
            case ProductID.MIX_BB:
                frontGrade.sprite = gradeImgs[0].sprite;
                secondGrade.sprite = gradeImgs[0].sprite;
                frontGradeText.text = string.Format("B {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                secondGradeText.text = string.Format("B {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                break;
            case ProductID.MIX_BS:
                frontGrade.sprite = gradeImgs[0].sprite;
                secondGrade.sprite = gradeImgs[1].sprite;
                frontGradeText.text = string.Format("B {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                secondGradeText.text = string.Format("S {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                break;
            case ProductID.MIX_BG:
                frontGrade.sprite = gradeImgs[0].sprite;
                secondGrade.sprite = gradeImgs[2].sprite;
                frontGradeText.text = string.Format("B {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                secondGradeText.text = string.Format("G {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                break;
            case ProductID.MIX_SS:
                frontGrade.sprite = gradeImgs[1].sprite;
                secondGrade.sprite = gradeImgs[1].sprite;
                frontGradeText.text = string.Format("S {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                secondGradeText.text = string.Format("S {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                break;
            case ProductID.MIX_SG:
                frontGrade.sprite = gradeImgs[1].sprite;
                secondGrade.sprite = gradeImgs[2].sprite;
                frontGradeText.text = string.Format("S {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                secondGradeText.text = string.Format("G {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                break;
            case ProductID.MIX_GG:
                frontGrade.sprite = gradeImgs[2].sprite;
                secondGrade.sprite = gradeImgs[2].sprite;
                frontGradeText.text = string.Format("G {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                secondGradeText.text = string.Format("G {0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
                break;
        }

        SetPercent(reward);        
    }

    void SetPercent(ServerStatic.GachaReward reward)
    {
        // Slots 0, 1 and 2 hold the bronze, silver and gold rates; a rate of zero or less stays 0
        // and is not counted.
        int[] rates = new int[3];

        int sum = 0;
        if (reward.bronze_rate > 0)
        {
            sum++;
            rates[0] = reward.bronze_rate;
        }
        if (reward.sliver_rate > 0)
        {
            sum++;
            rates[1] = reward.sliver_rate;
        }
        if (reward.gold_rate > 0)
        {
            sum++;
            rates[2] = reward.gold_rate;
        }

        int temp = 0;

        // With sum 0, no panel is activated and nothing is filled.
        switch (sum)
        {
            case 1:
                oneObject.SetActive(true);

                for (int i = 0; i < rates.Length; i++)
                {
                    if (rates[i] > 0)
                    {
                        // temp counts the rows filled so far and picks which row the current rate
                        // goes into.
                        switch (temp)
                        {
                            case 0:
                                oneGrade0.sprite = gradeImgs[i].sprite;
                                // Rates are shown as given, with no scaling to a total.
                                onePercent0.text = $"{rates[i]}%";
                                break;
                        }
                        temp++;
                        // The break below leaves the for loop, not the switch, once every counted
                        // rate has a row.
                        if (temp >= sum)
                            break;
                    }
                }

                break;
            // Example: bronze 0, silver 70 and gold 30 give sum 2; row 0 gets the silver sprite
            // and 70%, and row 1 gets the gold sprite and 30%.
            case 2:
                twoObject.SetActive(true);

                for (int i = 0; i < rates.Length; i++)
                {
                    if (rates[i] > 0)
                    {
                        switch (temp)
                        {
                            case 0:
                                twoGrade0.sprite = gradeImgs[i].sprite;
                                twoPercent0.text = $"{rates[i]}%";
                                break;
                            case 1:
                                twoGrade1.sprite = gradeImgs[i].sprite;
                                twoPercent1.text = $"{rates[i]}%";
                                break;
                        }
                        temp++;
                        if (temp >= sum)
                            break;
                    }
                }

                break;
            case 3:
                threeObject.SetActive(true);

                for (int i = 0; i < rates.Length; i++)
                {
                    if (rates[i] > 0)
                    {
                        switch (temp)
                        {
                            case 0:
                                threeGrade0.sprite = gradeImgs[i].sprite;
                                threePercent0.text = $"{rates[i]}%";
                                break;
                            case 1:
                                threeGrade1.sprite = gradeImgs[i].sprite;
                                threePercent1.text = $"{rates[i]}%";
                                break;
                            case 2:
                                threeGrade2.sprite = gradeImgs[i].sprite;
                                threePercent2.text = $"{rates[i]}%";
                                break;
                        }
                        temp++;
                        if (temp >= sum)
                            break;
                    }
                }
                break;
        }

    }
}
