// Stand-in for Rewired, the input plug-in, which can't be had here. No device is read: the start
// presses and releases a player's buttons by action name.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        public class PlayerHelper
        {
            readonly Dictionary<int, Player> list = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!list.ContainsKey(playerId))
                    list[playerId] = new Player();
                return list[playerId];
            }
        }
    }

    public class Player
    {
        const double doublePressSpeed = 0.3;
        readonly HashSet<string> held = new HashSet<string>();
        readonly Dictionary<string, int> downFrame = new Dictionary<string, int>(), doublePressFrame = new Dictionary<string, int>();
        readonly Dictionary<string, double> lastPress = new Dictionary<string, double>();
        // the last vibration asked for, kept so that it can be read
        public int vibrationMotor;
        public float vibrationLevel, vibrationDuration;

        public bool GetButton(string actionName) { return held.Contains(actionName); }

        public bool GetButtonDown(string actionName) { return downFrame.GetValueOrDefault(actionName) == Time.frameCount; }

        public bool GetButtonDoublePressDown(string actionName) { return doublePressFrame.GetValueOrDefault(actionName) == Time.frameCount; }

        public bool GetAnyButton() { return held.Count > 0; }

        public void SetVibration(int motorIndex, float motorLevel, float duration)
        {
            vibrationMotor = motorIndex;
            vibrationLevel = motorLevel;
            vibrationDuration = duration;
        }

        // The start's side: the button goes down in the next frame and stays held until released; a
        // second press within 0.3 s is a double press.
        public void Press(string actionName)
        {
            if (!held.Add(actionName))
                return;
            downFrame[actionName] = Time.frameCount + 1;
            if (lastPress.ContainsKey(actionName) && Time.unscaledTime - lastPress[actionName] <= doublePressSpeed)
                doublePressFrame[actionName] = Time.frameCount + 1;
            lastPress[actionName] = Time.unscaledTime;
        }

        public void Release(string actionName) { held.Remove(actionName); }
    }
}
