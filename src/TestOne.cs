/*
 * Test that compares the chosen card type with a random one and logs the result.
 */
using UnityEngine;
using Poker;
public class TestOne : MonoBehaviour 
{
    public int numberTestA = 1;
    public float numberTestB =0.99f;
    public string textTest = "測試文字";
    public bool boolTest = true;
    public Poker.Type type;
    Poker.Type npcType;
    const string msgHead = "通報：您抽到";
    const string msgEnd = "電腦的";
    const string win = " 贏了 ";
    const string lose = " 輸給 ";
    void Start()
    {
        // The int Range excludes 5, giving 0 to 4; a tie counts as a loss because the comparison
        // is strict.
        npcType = (Poker.Type)Random.Range(0,5);
        Debug.Log(msgHead+type.ToString() + (type > npcType ? win : lose) + msgEnd +npcType.ToString());
    }
    void Update () 
    {
        
    }
}
