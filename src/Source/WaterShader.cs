using System;
using UnityEngine;

[ExecuteInEditMode]
public class WaterShader : MonoBehaviour
{
    [SerializeField]
    private Material material;

    [SerializeField]
    private TextureProperties base1;

    [SerializeField]
    private TextureProperties base2;

    [SerializeField]
    private TextureProperties normal1;

    [SerializeField]
    private TextureProperties normal2;

    void Reset()
    {
        material = renderer.sharedMaterial;
    }

    void Update()
    {
        // Refreshing these every frame lets edits to scroll angles or material offsets show up at
        // once, and it must run first because ScrolledOffset reads the rotation and static offset
        // it sets.
        UpdateStaticValues();

        // The Vector2 offsets widen to Vector4 with z and w at zero; the second layer's offset is
        // then packed into z and w, so one vector carries both layers.
        Vector4 baseOffsets = base1.ScrolledOffset;
        Vector4 normalOffsets = normal1.ScrolledOffset;

        Vector2 offset = base2.ScrolledOffset;
        baseOffsets.z = offset.x;
        baseOffsets.w = offset.y;
        material.SetVector("_MainOffsets", baseOffsets);

        offset = normal2.ScrolledOffset;
        normalOffsets.z = offset.x;
        normalOffsets.w = offset.y;
        material.SetVector("_NormalOffsets", normalOffsets);
    }

    private void UpdateStaticValues()
    {
        base1.UpdateRotationMatrix();
        base2.UpdateRotationMatrix();
        normal1.UpdateRotationMatrix();
        normal2.UpdateRotationMatrix();

        base1.staticOffset = material.GetTextureOffset("_MainTex");
        base2.staticOffset = material.GetTextureOffset("_MainTex2");
        normal1.staticOffset = material.GetTextureOffset("_NormalMap");
        normal2.staticOffset = material.GetTextureOffset("_NormalMap2");

        Color color = material.color;
        // Color.grey scales every channel by 0.5, so alpha is halved too. It is then replaced: a
        // main alpha of 0.8 becomes 0.4, and a reflection alpha of 1.0 gives 0.6.
        color = color * Color.grey;
        color.a = material.GetColor("_ReflectionColor").a - color.a;
        material.SetColor("_HalfMainColor_AlphaDifference", color);
    }

    [Serializable]
    private class TextureProperties
    {
        public float scrollAngle;
        public float scrollSpeed;

        [HideInInspector]
        public Vector2 rotationMatrix;

        [HideInInspector]
        public Vector2 staticOffset;

        public void UpdateRotationMatrix()
        {
            float radAngle = scrollAngle * Mathf.Deg2Rad;
            // This is a unit scroll direction: 0° gives (1,0) and 90° gives (0,1), so the texture
            // scrolls along v.
            rotationMatrix = new Vector2(Mathf.Cos(radAngle), Mathf.Sin(radAngle));
        }

        public Vector2 ScrolledOffset
        {
            get
            {
                Vector2 offset = rotationMatrix * (scrollSpeed * Time.time) + staticOffset;
                // Each component is wrapped into [0,1): -0.25 minus floor(-0.25) gives 0.75.
                for (int i = 0; i < 2; i++)
                {
                    offset[i] -= Mathf.Floor(offset[i]); // like % 1 but negative values work
                }
                return offset;
            }
        }
    }
}
