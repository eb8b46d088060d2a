/*
 * Registers the three scene builders with the engine by name and builds the loading curtain that
 * each scene adds to its canvas last.
 */
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        /// <summary>
        /// The same three names Register uses.
        /// </summary>
        public static readonly string[] Names = { "SceneMainMenu", "SceneSelectMap", "ScenePlay" };

        public static void Register()
        {
            Engine.RegisterScene("SceneMainMenu", SceneMainMenu.Build);
            Engine.RegisterScene("ScenePlay", ScenePlay.Build);
            Engine.RegisterScene("SceneSelectMap", SceneSelectMap.Build);
        }

        /// <summary>The curtain every scene opens and closes with.</summary>
        public static LoadingAnimationController LoadingAnimation(Transform canvas)
        {
            GameObject loading = Ui.Stretch("LoadingAnimation", canvas);
            // Background is created before Foreground, so Foreground is the later sibling.
            Ui.Stretch("Background", loading.transform).AddComponent<UnityEngine.UI.Image>();
            Ui.Stretch("Foreground", loading.transform).AddComponent<UnityEngine.UI.Image>();
            return loading.AddComponent<LoadingAnimationController>();
        }
    }
}
