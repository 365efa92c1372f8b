/*
 * Adds, removes and fades a material layer on a character's renderers. Add and Remove look up the
 * Material for a GameMaterialType from Game.Instance and append it to, or strip it from, each
 * renderer's sharedMaterials. Fade is a coroutine that changes that material's alpha on the same
 * renderers over about a second. Renderers come from the character's ShaderManager: the Stone type
 * uses six slots including equipment, and any other type uses only body, hair and helm. Materials
 * are matched by a name prefix, not by reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkinEffect : MonoBehaviour
{
    /// <summary>
    /// Does nothing when the material can't be found; renderers that already carry a material of
    /// that name are skipped, so repeated calls don't stack layers.
    /// </summary>
    public static void Add(Character target, GameMaterialType materialType)
    {
        List<Renderer> myRenderers = GetRendererList(target, materialType);
        if (myRenderers != null)
        {
            Material myMaterial = Game.Instance.GetMaterial(materialType);
            if (myMaterial != null)
            {
                for (int i = 0; i < myRenderers.Count; i++)
                {
                    AddMaterial(myRenderers[i], myMaterial);
                }
            }
        }
    }

    public static void Remove(Character target, GameMaterialType materialType)
    {
        List<Renderer> myRenderers = GetRendererList(target, materialType);
        if (myRenderers != null)
        {
            Material myMaterial = Game.Instance.GetMaterial(materialType);
            if (myMaterial != null)
            {
                for (int i = 0; i < myRenderers.Count; i++)
                {
                    RemoveMaterial(myRenderers[i], myMaterial);
                }
            }
        }
    }

    /// <summary>
    /// Run it with StartCoroutine: dir 1 moves the alpha from near 1 toward 0, and dir 0 moves it
    /// from near 0 toward 1.
    /// </summary>
    public static IEnumerator Fade(Character target, GameMaterialType materialType, float dir)
    {
        string materialName = Game.Instance.GetMaterial(materialType).name;
        List<Renderer> myRenderers = GetRendererList(target, materialType);
        if (myRenderers != null)
        {
            float t = 0.0f;
            while (t < 1.0f)
            {
                t += Time.deltaTime;
                // With dir 1 and t 0.25, alpha is 0.75. The loop ends on the first frame t reaches
                // 1, so the last alpha may overshoot: t 1.02 gives 0.02 for dir 1 and 1.02 for dir
                // 0.
                float alpha = Mathf.Abs(dir - t);
                for (int i = 0; i < myRenderers.Count; i++)
                {
                    FadeMaterial(myRenderers[i], materialName, alpha);
                }
                // Yields one frame between steps, so t advances by each frame's deltaTime.
                yield return null;
            }
        }
    }

    private static void FadeMaterial(Renderer r, string s, float alpha)
    {
        if (r != null)
        {
            for (int i = 0; i < r.sharedMaterials.Length; i++)
            {
                Material material = r.sharedMaterials[i];
                if (material != null && CompareMaterialNames(material.name, s))
                {
                    // This edits the shared material, so every renderer using it sees the alpha
                    // change, not only this character's.
                    material.color = new Color(material.color.r, material.color.g, material.color.b, alpha);
                }
            }
        }
    }

    /// <summary>
    /// Builds a new array one slot longer with m in the last slot; the whole array is assigned back
    /// because sharedMaterials hands out a copy, and editing its elements alone does not change the
    /// renderer.
    /// </summary>
    private static void AddMaterial(Renderer r, Material m)
    {
        if (!HasMaterial(r, m))
        {
            Material[] myMaterials = new Material[r.sharedMaterials.Length + 1];
            if (myMaterials != null)
            {
                for (int i = 0; i < r.sharedMaterials.Length; i++)
                {
                    myMaterials[i] = r.sharedMaterials[i];
                }
                myMaterials[r.sharedMaterials.Length] = m;
                r.sharedMaterials = myMaterials;
            }
        }
    }

    /// <summary>
    /// Copies every non-null slot whose name doesn't match m, in order, into an array one shorter,
    /// then assigns that array back.
    /// </summary>
    private static void RemoveMaterial(Renderer r, Material m)
    {
        if (HasMaterial(r, m))
        {
            int index = 0;
            Material[] myMaterials = new Material[r.sharedMaterials.Length - 1];
            if (myMaterials != null)
            {
                for (int i = 0; i < r.sharedMaterials.Length; i++)
                {
                    if (r.sharedMaterials[i] != null && !CompareMaterialNames(r.sharedMaterials[i].name, m.name))
                    {
                        myMaterials[index++] = r.sharedMaterials[i];
                    }
                }
                r.sharedMaterials = myMaterials;
            }
        }
    }

    /// <summary>
    /// Returns false for a null renderer; null slots are skipped rather than compared.
    /// </summary>
    private static bool HasMaterial(Renderer r, Material m)
    {
        bool result = false;
        if (r != null)
        {
            for (int i = 0; i < r.sharedMaterials.Length; i++)
            {
                if (r.sharedMaterials[i] != null && CompareMaterialNames(r.sharedMaterials[i].name, m.name))
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Compares only up to the shorter length, so "Stone" matches "Stone (Instance)" because their
    /// first 5 characters are equal.
    /// </summary>
    private static bool CompareMaterialNames(string m1, string m2)
    {
        int length = Mathf.Min(m1.Length, m2.Length);
        return String.Compare(m1, 0, m2, 0, length) == 0;
    }

    /// <summary>
    /// Stone covers every slot, equipment included; other types cover the skin slots.
    /// </summary>
    private static List<Renderer> GetRendererList(Character target, GameMaterialType materialType)
    {
        return (materialType == GameMaterialType.Stone ? GetAllRendererList(target) : GetSkinRendererList(target));
    }

    /// <summary>
    /// A missing ShaderManager or empty slots give a shorter or empty list, which callers then loop
    /// over with no effect.
    /// </summary>
    private static List<Renderer> GetSkinRendererList(Character target)
    {
        List<Renderer> myList = new List<Renderer>(2);
        ShaderManager shaderManager = target.GetComponent<ShaderManager>();
        if (shaderManager != null)
        {
            Renderer r1 = shaderManager.GetRenderer(RendererType.Body);
            if (r1 != null)
            {
                myList.Add(r1);
            }
            Renderer r2 = shaderManager.GetRenderer(RendererType.Hair);
            if (r2 != null)
            {
                myList.Add(r2);
            }
            Renderer r3 = shaderManager.GetRenderer(RendererType.Helm);
            if (r3 != null)
            {
                myList.Add(r3);
            }
        }
        return myList;
    }

    /// <summary>
    /// Adds the body, hair, helm, holster, shield and weapon renderers in that order, skipping null
    /// ones.
    /// </summary>
    private static List<Renderer> GetAllRendererList(Character target)
    {
        List<Renderer> myList = new List<Renderer>(7);
        ShaderManager shaderManager = target.GetComponent<ShaderManager>();
        if (shaderManager != null)
        {
            Renderer r1 = shaderManager.GetRenderer(RendererType.Body);
            if (r1 != null)
            {
                myList.Add(r1);
            }
            Renderer r2 = shaderManager.GetRenderer(RendererType.Hair);
            if (r2 != null)
            {
                myList.Add(r2);
            }
            Renderer r3 = shaderManager.GetRenderer(RendererType.Helm);
            if (r3 != null)
            {
                myList.Add(r3);
            }
            Renderer r4 = shaderManager.GetRenderer(RendererType.Holster);
            if (r4 != null)
            {
                myList.Add(r4);
            }
            Renderer r5 = shaderManager.GetRenderer(RendererType.Shield);
            if (r5 != null)
            {
                myList.Add(r5);
            }
            Renderer r6 = shaderManager.GetRenderer(RendererType.Weapon);
            if (r6 != null)
            {
                myList.Add(r6);
            }
        }
        return myList;
    }
}
