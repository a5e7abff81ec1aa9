/*
 * Sends the game to the Menu process when VkController reports a game login, whatever value the
 * event carries.
 */
using net.priririx.zigzag.WWWRequest;
using UnityEngine;

namespace net.priririx.zigzag.GUI
{
    public class GUILoginController : MonoBehaviour
    {
        void OnEnable()
        {
            VkController.Instance.OnLoginGame += LoggedInHandler;
        }

        void OnDisable()
        {
            VkController.Instance.OnLoginGame -= LoggedInHandler;
        }

        private void LoggedInHandler(bool data)
        {
            GameResourcesManager.Instance.ChangeGameProcess(GameProcess.Menu);
        }
    }
}
