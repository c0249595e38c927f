/*
 * Forwards Unity's per-frame Update to registered IUpdate objects, each added once; Init must run
 * before the first Update, since the list is created there.
 */
using System.Collections.Generic;

namespace XFramework {
    public class XUpdateManager : XManager {
        private IList<IUpdate> m_updates;

        public override void Init ()
        {
            base.Init ();

            m_updates = new List<IUpdate> ();
        }

        public void AddUpdate (IUpdate update)
        {
            if (!m_updates.Contains (update)) {
                m_updates.Add (update);
            }
        }

        public void RemoveUpdate (IUpdate update)
        {
            m_updates.Remove (update);
        }

        private void Update ()
        {
            // A copy lets callbacks add or remove entries during the loop without disturbing it.
            List<IUpdate> updates = new List<IUpdate> (m_updates);
            for (int i = 0; i < updates.Count; ++i) {
                updates [i].OnUpdate ();
            }
        }
    }
}
