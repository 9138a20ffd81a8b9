using Assets.Scripts.Common;
using UnityEngine;

namespace Deploy
{
    /// <summary>
    /// The formation editor: changes the current formation and tells the views.
    /// </summary>
    public class DeployModifer : DeployModiferBase
    {
        private static DeployModifer sInstance;

        /// <summary>
        /// The editor in the scene, or a new object carrying one.
        /// </summary>
        public static DeployModifer Instance
        {
            get
            {
                if (sInstance == null)
                {
                    new GameObject("DeployModifer").AddComponent<DeployModifer>();
                }
                return sInstance;
            }
        }

        void Awake()
        {
            if (sInstance == null)
            {
                sInstance = this;
            }
        }

        void OnDestroy()
        {
            if (sInstance == this)
            {
                sInstance = null;
            }
        }

        /// <summary>
        /// Lays the current formation out in another type and tells the views.
        /// </summary>
        public void ChangeCurrentDeployType(uint deployType)
        {
            Deploy deploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            if (deploy == null)
            {
                return;
            }
            deploy.mDeployType = deployType;
            if (OnCurDeployTypeChagne != null)
            {
                OnCurDeployTypeChagne(deployType);
            }
        }
    }
}
