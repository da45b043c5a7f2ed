/*
 * Fills three leaderboard rows with fixed names and scores each time the list is enabled, finding
 * each row's Name label and its seven digit slots by child name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreList : TrickBehaviour2D
{
    public GameObject FirstScore;
    public GameObject SecondScore;
    public GameObject ThirdScore;

    private void OnEnable()
    {
        SetScoreList();
    }

    public void SetScoreList()
    {
        SetIndividualScore(4500, "Alice", FirstScore);
        SetIndividualScore(4300, "Bob", SecondScore);
        SetIndividualScore(200, "Carol", ThirdScore);
    }

    private void SetIndividualScore(int score, string name, GameObject go)
    {
        go.transform.Find("Name").GetComponent<Text>().text = name;
        Transform pointTrans = go.transform.Find("Score");
        string points = score.ToString();

        for (int i = 1; i <= 7; i++)
        {
            Text value = pointTrans.transform.Find(string.Format("PointsSlot ({0})", i)).transform.Find("Value").gameObject.GetComponent<Text>();

            // Slot i holds the i-th digit from the right, zero-padded: 4500 puts 0,0,5,4 in slots
            // 1 to 4 and 0 in slots 5 to 7.
            value.text = points.Length >= i ? points[points.Length - i].ToString() : "0";
        }
    }
}
