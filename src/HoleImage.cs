/*
 * Draws an Image inverted inside its parent masks. When it is nested under one and has no active
 * Mask of its own, it renders only where the stencil differs from those masks' bits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;

public class HoleImage : Image
{
    public override Material GetModifiedMaterial(Material baseMaterial)
    {
        Material m = baseMaterial;

        if (m_ShouldRecalculateStencil)
        {
            var rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
            m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
            m_ShouldRecalculateStencil = false;
        }


        Mask maskComponent = GetComponent<Mask>();
        if (m_StencilValue > 0)
        {
            if (maskComponent == null || !maskComponent.IsActive())
            {
                // Depth 2 gives reference and read mask 3. NotEqual with Keep and write mask 0
                // draws outside the mask area without changing the stencil.
                var maskMaterial = StencilMaterial.Add(m, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.NotEqual, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
                StencilMaterial.Remove(m_MaskMaterial);
                m_MaskMaterial = maskMaterial;
                m = m_MaskMaterial;
            }
        }
        return m; 
    }
}
