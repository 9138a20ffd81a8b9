using UnityEngine;

namespace Deploy
{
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
