/*
 * Makes cards: the 52-card deck in suit-then-rank order, a single card by its deck index, and the
 * joker. Also compares ranks and maps a card color to a Unity color.
 */
using System.Collections.Generic;

namespace Poker
{
    public static class PokerTools
    {
        /// <summary>
        /// A new list of the 52 cards without joker, ordered by type then number, so that a card's
        /// index is type * 13 + number - 1.
        /// </summary>
        public static List<Card> GetCards()
        {
            var cards = new List<Card>();
            // Type.Joke is last, so this loop stops before it; Number.Joker is 0, so starting at
            // Ace leaves it out.
            for (var type = Type.Club; type < Type.Joke; type++)
            {
                for (var number = Number.Ace; number <= Number.King; number++)
                {
                    cards.Add(new Card(type, number));
                }
            }
            return cards;
        }

        public static Card GetCard(int index)
        {
            // Builds the whole deck on each call: index 0 is ♣A and index 51 is ♠K. Any index
            // outside 0 to 51 throws.
            return GetCards()[index];
        }

        public static Card GetJoker()
        {
            return new Card(Type.Joke, Number.Joker);
        }

        public static bool CheckSameNumber(Card a, Card b)
        {
            return a.number == b.number;
        }

        public static UnityEngine.Color ToUnityColor(Color color)
        {
            // Color.None, the face value, maps to white.
            return color switch
            {
                Color.Red => UnityEngine.Color.red,
                Color.Black => UnityEngine.Color.black,
                _ => UnityEngine.Color.white,
            };
        }
    }
}
