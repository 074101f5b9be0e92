using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One frame cell of a player's row, in single player and versus. The last entry of scoreTexts
/// shows the frame's total, the entries before it the single balls. The cells of a row are the
/// ScoreItem children of one parent, in frame order: a strike or spare takes its bonus balls from
/// the next cells, and the last cell gets none. The child "Block" marks the current frame.
/// </summary>
public class ScoreItem : MonoBehaviour
{
    public Text[] scoreTexts;
    public int allScore;
    public Score[] scores;
    public bool isStrike = false;
    public bool isSpare = false;

    private int index;
    private int ownScore;
    private ScoreItem[] row;

    /// <summary>
    /// One ball slot per text but the last, which is the total.
    /// </summary>
    public void Init()
    {
        scores = new Score[scoreTexts.Length - 1];
        row = transform.parent.GetComponentsInChildren<ScoreItem>(true);
        index = System.Array.IndexOf(row, this);
    }

    public void SetScore(int slot, int score)
    {
        scores[slot] = new Score(score);
        ownScore = 0;
        foreach (Score ball in scores)
        {
            if (ball != null)
            {
                ownScore += ball.Value;
            }
        }
    }

    /// <summary>
    /// Each recorded ball shows its pins, with X for the strike and / for the spare.
    /// </summary>
    public void ShowScore()
    {
        for (int i = 0; i < scoreTexts.Length - 1; i++)
        {
            if (scores[i] != null)
            {
                scoreTexts[i].text = scores[i].Value.ToString();
                if (isStrike)
                {
                    scoreTexts[0].text = "X";
                }
                if (isSpare)
                {
                    scoreTexts[1].text = "/";
                }
            }
            else
            {
                scoreTexts[i].text = string.Empty;
            }
        }
    }

    /// <summary>
    /// The frame total: its own pins plus the bonus balls the next frames have recorded so far (a
    /// strike the next two balls, a spare the next one). A total of 0 leaves the cell as it is.
    /// </summary>
    public void UpdateScore()
    {
        allScore = ownScore;
        if (index < row.Length - 1)
        {
            Score[] next = row[index + 1].scores;
            if (isStrike)
            {
                int count = 0;
                foreach (Score ball in next)
                {
                    if (ball == null)
                    {
                        // The next frame was a strike too: the frame after it gives the second ball.
                        if (index < row.Length - 2 && row[index + 2].scores[0] != null)
                        {
                            allScore += row[index + 2].scores[0].Value;
                        }
                        break;
                    }
                    allScore += ball.Value;
                    if (++count == 2)
                    {
                        break;
                    }
                }
            }
            if (isSpare && next[0] != null)
            {
                allScore += next[0].Value;
            }
        }
        if (allScore != 0)
        {
            scoreTexts[scoreTexts.Length - 1].text = allScore.ToString();
        }
    }

    public void ShowBlock(bool isShow)
    {
        transform.Find("Block").gameObject.SetActive(isShow);
    }
}
