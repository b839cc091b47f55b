using UnityEngine;

public class scr_PlayerInput : MonoBehaviour
{
    Vector3 fp;
    Vector3 lp;
    float dragDistance;
	
    private void Update()
    {
        // Keys work only in the editor, and only when a game state exists.
        if (Application.isEditor && scr_GameState.m_instance)
        {
            KeyboardInput();
        }
    }

    void KeyboardInput()
    {
        //left arrow used to show that this is a dirty check
        if(Input.GetKeyDown(KeyCode.LeftArrow))
        {
            scr_GameState.m_instance.CheckLuggage(false);
        }

        //right arrow used to show that this is a clean check
        else if(Input.GetKeyDown(KeyCode.RightArrow))
        {
            scr_GameState.m_instance.CheckLuggage(true);
        }
    }
}
