/*
 * Base overlay component that keeps the view manager passed to Init for subclasses. Close and
 * CloseNow are empty virtual hooks.
 */
using UnityEngine;

using SYVORIX.UIFrame.MultiLanguage;

namespace SYVORIX
{
	namespace UIFrame
	{
        internal class ModalOverlay : MonoBehaviour
        {
            protected AY_ViewManager viewMgr;

            public virtual void Init(AY_ViewManager viewMgr)
            {
                this.viewMgr = viewMgr;
            }
            public virtual void Close()
            {
            }

            public virtual void CloseNow()
            {
            }
        }
    }
}
