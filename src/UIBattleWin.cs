/*
 * Registers the player joystick and keyboard inputs with BBInput when the battle window object
 * awakes.
 */
using UnityEngine;

public class UIBattleWin : MonoBehaviour {
    
    private void Awake() {
        BBInput.RegisterPlayerJoy();
        BBInput.RegisterKeyBoard();
    }
}
