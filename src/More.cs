/*
 * Forwards this component's OnClick call to the static MainMenu.More method.
 */
using UnityEngine;
 
public class More : MonoBehaviour
{
	void OnClick()
	{
        MainMenu.More ();
	}
}
