// Stand-in of Unity's scene loading (not Unity): the host registers a builder for each build index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly List<Action> scenes = new List<Action>();

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var g in GameObject.live.Where(g => !g.kept).ToArray()) Object.Destroy(g);
            scenes[sceneBuildIndex]();
            PlayerLoop.Wake();
        }
    }
}
