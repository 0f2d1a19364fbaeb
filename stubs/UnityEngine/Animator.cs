// Stands in for Unity's engine (Animator): not Unity's code, written from what the game's scripts call.
// There are no clips to play: whoever builds an animator gives it its clips' events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Component
    {
        public float speed = 1;
        List<(string parameter, string method, string argument)> events = new List<(string, string, string)>();
        List<string> trueBools = new List<string>();
        List<(string parameter, int frame)> pending = new List<(string, int)>();

        /// <summary>
        /// The clip that a trigger, or a bool turning true, starts calls this method on the
        /// animator's object, with the argument if one is given.
        /// </summary>
        public void AddEvent(string parameter, string method, string argument = null) => events.Add((parameter, method, argument));

        public void SetTrigger(string name) => Play(name);

        public void SetBool(string name, bool value)
        {
            if (!value) trueBools.Remove(name);
            else if (!trueBools.Contains(name)) { trueBools.Add(name); Play(name); }
        }

        void Play(string parameter)
        {
            if (!pending.Any(p => p.parameter == parameter)) pending.Add((parameter, Time.frameCount));
        }

        /// <summary>
        /// Sends the events of the clips started on an earlier frame, never while speed is 0.
        /// </summary>
        internal void SendEvents()
        {
            if (speed <= 0) return;
            var due = pending.Where(p => p.frame < Time.frameCount).ToList();
            pending.RemoveAll(due.Contains);
            foreach (var e in events.Where(e => due.Any(p => p.parameter == e.parameter))) gameObject.SendMessage(e.method, e.argument);
        }
    }
}
