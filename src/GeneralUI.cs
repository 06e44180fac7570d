/*
 * Button handlers that load the home scene or reload the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GeneralUI : MonoBehaviour {

	public void goToHome(){
		SceneManager.LoadScene ("Home");
	}

	public void reloadScene(){
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}
}
