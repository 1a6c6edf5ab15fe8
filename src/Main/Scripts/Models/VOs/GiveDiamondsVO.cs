/*
 * Carries a diamond amount together with two positions, From and Target, which both default to (0,
 * 0).
 */
using UnityEngine;

namespace Assets.Main.Scripts.Models.VOs
{
    public class GiveDiamondsVO
    {
        public int Diamonds;
        public Vector2 From = Vector2.zero;
        public Vector2 Target = Vector2.zero;
    }
}
