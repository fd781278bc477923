/*
 * A panel that can be attached, detached, and start or stop listening.
 */
using UnityEngine;

namespace Acme.Gui.Interfaces
{
    public interface IPanel
    {
        void Attach(Transform parent);
        void Detach();
        void Listen();
        void Unlisten();
    }
}
