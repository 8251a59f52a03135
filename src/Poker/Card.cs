using System;

namespace Poker
{
    /// <summary>
    /// Suits in the order that breaks High Card ties; the joker comes last.
    /// </summary>
    public enum Type { Club, Diamond, Heart, Spade, Joke }

    /// <summary>
    /// None is the card's face; the joker is black.
    /// </summary>
    public enum Color { None, Red, Black }

    /// <summary>
    /// The joker's number equals no other card's.
    /// </summary>
    public enum Number { Joker, Ace, Two, Three, Four, Five, Six, Seven, Eight, Nine, Ten, Jack, Queen, King }

    [Serializable]
    public class Card
    {
        public string info;
        public Number number;
        public Color color;
        public Type type;

        public Card(Type type, Number number)
        {
            this.type = type;
            this.number = number;
            color = type == Type.Heart || type == Type.Diamond ? Color.Red : Color.Black;
            // The suit's sign then the rank, such as ♠A or ♥10.
            info = type == Type.Joke ? "JOKER" : "♣♦♥♠"[(int)type] + Rank(number);
        }

        static string Rank(Number number)
        {
            return number switch
            {
                Number.Ace => "A",
                Number.Jack => "J",
                Number.Queen => "Q",
                Number.King => "K",
                _ => ((int)number).ToString(),
            };
        }
    }
}
