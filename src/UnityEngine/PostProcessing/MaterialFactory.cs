/*
 * Caches one runtime Material per shader name, creating it the first time it is asked for, and
 * destroys all of them on Dispose.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
// Helpers for building & handling materials at runtime
public sealed class MaterialFactory : IDisposable
{
    readonly Dictionary<string, Material> m_Materials;

    public MaterialFactory()
    {
        m_Materials = new Dictionary<string, Material>();
    }

    public Material Get(string shaderName)
    {
        Material material;

        // A later Get with the same name returns the same Material instance.
        if (!m_Materials.TryGetValue(shaderName, out material))
        {
            var shader = Shader.Find(shaderName);

            // A name that Shader.Find cannot resolve throws instead of caching a null.
            if (shader == null)
                throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

            // Names the material after the text following the last slash: "Hidden/Post FX/Bloom"
            // becomes "PostFX - Bloom", and a name with no slash is used whole. DontSave keeps it
            // out of saved scenes.
            material = new Material(shader)
            {
                name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                hideFlags = HideFlags.DontSave
            };

            m_Materials.Add(shaderName, material);
        }

        return material;
    }

    public void Dispose()
    {
        // Destroys each cached material and then empties the cache, so a later Get builds a new
        // one.
        foreach (var mat in m_Materials)
            GraphicsUtils.Destroy(mat.Value);

        m_Materials.Clear();
    }
}
}
