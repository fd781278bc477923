/*
 * Serializable save record holding the player's coin count in Dublon.
 */
using System;

namespace Save.Models
{
    [Serializable]
    public class PlayerJson
    {
        public int Dublon;
    }
}
