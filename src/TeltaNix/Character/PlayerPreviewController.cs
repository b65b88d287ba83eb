using TeltaNix.UI;
using UnityEngine;

namespace TeltaNix.Character
{
    /// <summary>
    /// The ship panel of the menu, shown through the FadingCanvas beside it.
    /// </summary>
    public class PlayerPreviewController : MonoBehaviour
    {
        public void OpenPreview()
        {
            GetComponent<FadingCanvas>().FadeIn(0.5f);
        }
    }
}
