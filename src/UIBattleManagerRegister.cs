/*
 * Singleton whose static registration hook only obtains the battle UI manager instance.
 */
using Assets.Scripts.Common;

public class UIBattleManagerRegister : Singleton<UIBattleManagerRegister> {

	public static void RegisterUIControler(UIBattleRoot hallRoot)
	{
		var hall = MonoSingleton<UIBattleManager>.GetInstance();
	}

}
