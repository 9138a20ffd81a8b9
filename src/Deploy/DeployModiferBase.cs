using UnityEngine;

namespace Deploy
{
    /// <summary>Tells a view whether a position's model is shown (show) or its role is picked for change.</summary>
    public delegate void OnShowPosPosFunc(uint pos, bool show);

    /// <summary>
    /// What the formation editor tells its views: the events they subscribe to.
    /// </summary>
    public class DeployModiferBase : MonoBehaviour
    {
        public delegate void CurDeployTypeChange(uint deployType);

        /// <summary>
        /// Called with the new type when the current formation's type changes.
        /// </summary>
        public DeployModiferBase.CurDeployTypeChange OnCurDeployTypeChagne;

        public delegate void PosPropChange(uint pos);

        /// <summary>Called with a position whose role or level changed.</summary>
        public DeployModiferBase.PosPropChange OnPosPropChange;

        public delegate void DeployUpgradeComplete(int pos, int state);

        /// <summary>
        /// Called when a position upgrade is answered: state 1 upgraded, 0 level kept, 2 failed.
        /// </summary>
        public event DeployModiferBase.DeployUpgradeComplete UpgradeCompleteEvent;

        public delegate void OffDeployRoleChange();

        /// <summary>Called when the roles left out of the current formation change.</summary>
        public DeployModiferBase.OffDeployRoleChange OnOffDeployRoleChange;

        public delegate void NotiryDeploySelChange(int curPos, int dstPos, ulong selOffRoleID);

        /// <summary>
        /// Called when the selection changes: the picked position (-1: none), the position it is
        /// to go to (-1: none) and the picked role from outside the formation (0: none).
        /// </summary>
        public DeployModiferBase.NotiryDeploySelChange OnDeploySelChange;

        public delegate void DeployChangeComplete();

        /// <summary>Called when the current formation, or its type, has been changed.</summary>
        public event DeployModiferBase.DeployChangeComplete ChangeCompleteEvent;

        protected void NotifyOffDeployRoleChange()
        {
            if (OnOffDeployRoleChange != null)
            {
                OnOffDeployRoleChange();
            }
        }

        protected void NotifyDeploySelChange(int curPos, int dstPos, ulong selOffRoleID)
        {
            if (OnDeploySelChange != null)
            {
                OnDeploySelChange(curPos, dstPos, selOffRoleID);
            }
        }

        protected void NotifyChangeComplete()
        {
            if (ChangeCompleteEvent != null)
            {
                ChangeCompleteEvent();
            }
        }

        protected void NotifyPosPropChange(uint pos)
        {
            if (OnPosPropChange != null)
            {
                OnPosPropChange(pos);
            }
        }

        protected void NotifyUpgradeComplete(int pos, int state)
        {
            if (UpgradeCompleteEvent != null)
            {
                UpgradeCompleteEvent(pos, state);
            }
        }
    }
}
