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
    }
}
