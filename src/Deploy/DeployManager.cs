using Assets.Scripts.Common;

namespace Deploy
{
    /// <summary>
    /// The player's formations and which one is current. LoadData/UnloadData fill and clear them.
    /// </summary>
    public class DeployManager : MonoSingleton<DeployManager>
    {
        protected ListView<Deploy> mDeploys = new ListView<Deploy>();
        protected int mCurrentIndex;

        /// <summary>
        /// The current formation. When the current index points at none, fallBack gives the first
        /// formation instead of null.
        /// </summary>
        public Deploy GetCurrentDeploy(bool fallBack)
        {
            if (mCurrentIndex >= 0 && mCurrentIndex < mDeploys.Count && mDeploys[mCurrentIndex] != null)
            {
                return mDeploys[mCurrentIndex];
            }
            if (fallBack)
            {
                for (int i = 0; i < mDeploys.Count; i++)
                {
                    if (mDeploys[i] != null)
                    {
                        return mDeploys[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The index of the current formation; with fallBack, that of the first formation when the
        /// current index points at none. -1 when there is none.
        /// </summary>
        public int GetCurrentMatrixIndex(bool fallBack)
        {
            if (mCurrentIndex >= 0 && mCurrentIndex < mDeploys.Count && mDeploys[mCurrentIndex] != null)
            {
                return mCurrentIndex;
            }
            if (fallBack)
            {
                for (int i = 0; i < mDeploys.Count; i++)
                {
                    if (mDeploys[i] != null)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// The index of the next formation after index, going round to the first; -1 when there is
        /// none.
        /// </summary>
        public int GetNextValidDeployIndex(int index)
        {
            int count = mDeploys.Count;
            for (int step = 1; step <= count; step++)
            {
                int i = ((index + step) % count + count) % count;
                if (mDeploys[i] != null)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Makes the formation at index the current one; false (and no change) when there is none there.</summary>
        public bool SetCurrentMatrixIndex(int index)
        {
            if (index < 0 || index >= mDeploys.Count || mDeploys[index] == null)
            {
                return false;
            }
            mCurrentIndex = index;
            return true;
        }

        /// <summary>
        /// Readies the logged-in role's formations (a first, default one when it has none yet, with
        /// the leader, who never leaves a formation, at its first position) and goes into the hall.
        /// </summary>
        public void LoadData()
        {
            if (mDeploys.Count == 0)
            {
                // The first formation type, as the type list takes when there is no formation.
                Deploy first = new Deploy();
                first.mDeployType = 1;
                Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
                if (leader != null)
                {
                    first.SetRoleID(0, leader.code);
                }
                mDeploys.Add(first);
            }
            mCurrentIndex = 0;
            MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("HallState");
        }

        /// <summary>Forgets the formations (before another role logs in).</summary>
        public void UnloadData()
        {
            mDeploys.Clear();
            mCurrentIndex = 0;
        }
    }
}
