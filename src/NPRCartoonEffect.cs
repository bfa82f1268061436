/*
 * Drives a toon shader's materials from inspector settings. Initialize caches the renderer's
 * material array, and UpdateSelfParameters rewrites it in full on each call: it rebuilds the
 * keyword set from the toggles and spec type, then sets every ramp, specular, rim and outline
 * property. Initialize must run before UpdateSelfParameters or SetMaterialsTexture, since both
 * loop over m_Mats.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPRCartoonEffect : MonoBehaviour
{
	[Header("Ramp")]
	public Color m_HighlitColor = Color.white;
	public Color m_DarkColor = Color.grey;
	public bool m_UseStylizedShadow = false;
	public Texture2D m_StylizedShadow;
	[Range(2, 16)]
	public float m_StylizedShadowScale = 8;
	public bool m_UseRampTexture = true;
	public Texture2D m_Ramp;
	[Range(0, 1)]
	public float m_RampThreshold = 0.5f;
	[Range(0.01f, 1f)]
	public float m_RampSmooth = 0.1f;

	/// <summary>
	/// None adds no specular keyword, Common adds NCE_SPECULAR, and Stylized adds both NCE_SPECULAR
	/// and NCE_STYLIZED_SPECULAR.
	/// </summary>
	public ESpecType m_SpecType = ESpecType.None;
	[Header("Specular")]
	public Color m_SpecularColor = Color.white;
	[Range(32, 256)]
	public float m_SpecPower = 128;
	[Range(0.01f, 1)]
	public float m_SpecSmooth = 0.1f;
	[Range(0f, 0.05f)]
	public float m_SpecScale = 0.01f;
	[Range(-1f, 1f)]
	public float m_SpecTranslationX;
	[Range(-1f, 1f)]
	public float m_SpecTranslationY;
	[Range(-180f, 180f)]
	public float m_SpecRotationX;
	[Range(-180f, 180f)]
	public float m_SpecRotationY;
	[Range(-180f, 180f)]
	public float m_SpecRotationZ;
	[Range(-1f, 1f)]
	public float m_SpecScaleX;
	[Range(-1f, 1f)]
	public float m_SpecScaleY;
	[Range(0f, 1f)]
	public float m_SpecSplitX;
	[Range(0f, 1f)]
	public float m_SpecSplitY;


	[Header("Rim")]
	public Color m_RimColor = Color.white;
	[Range(0.01f, 1)]
	public float m_RimMin = 0.5f;
	[Range(0.01f, 1)]
	public float m_RimMax = 0.55f;

	[Header("Outline")]
	public Color m_OutlineColor = Color.black;
	[Range(0.01f, 0.1f)]
	public float m_OutlineWidth = 0.02f;
	[Range(0, 1)]
	public float m_OutlineExpand = 1;

	public enum ESpecType
	{
		None,
		Common,
		Stylized
	}

	/// <summary>
	/// Filled by Initialize and null until then.
	/// </summary>
	public Material[] m_Mats;

	public void Initialize()
	{
		Renderer r = GetComponent<Renderer>();
		// Renderer.materials returns per-renderer instances, so edits here change only this object
		// and not the shared assets.
		m_Mats = r.materials;
	}

	public void UpdateSelfParameters()
	{
		for (int i = 0; i < m_Mats.Length; ++i)
		{
			// Built fresh for each material. Assigning shaderKeywords replaces the whole set, so a
			// toggle that is switched off drops its keyword on the next call.
			List<string> vs = new List<string>();
			if (m_UseStylizedShadow)
				vs.Add("NCE_STYLIZED_SHADOW");
			if (m_UseRampTexture)
				vs.Add("NCE_RAMP_TEXTURE");
			if (m_SpecType == ESpecType.Common)
				vs.Add("NCE_SPECULAR");
			else if (m_SpecType == ESpecType.Stylized)
			{
				vs.Add("NCE_SPECULAR");
				vs.Add("NCE_STYLIZED_SPECULAR");
			}

			m_Mats[i].shaderKeywords = vs.ToArray();
			// Textures and values are written whatever the keywords say, so switching a feature
			// back on needs no extra step.
			m_Mats[i].SetTexture("_StylizedShadowTex", m_StylizedShadow);
			m_Mats[i].SetTextureScale("_StylizedShadowTex", new Vector2(m_StylizedShadowScale, m_StylizedShadowScale));
			m_Mats[i].SetTexture("_RampTex", m_Ramp);
			m_Mats[i].SetFloat("_RampThreshold", m_RampThreshold);
			m_Mats[i].SetFloat("_RampSmooth", m_RampSmooth);
			m_Mats[i].SetColor("_HighlitColor", m_HighlitColor);
			m_Mats[i].SetColor("_DarkColor", m_DarkColor);

			m_Mats[i].SetColor("_SpecularColor", m_SpecularColor);
			m_Mats[i].SetFloat("_SpecPower", m_SpecPower);
			m_Mats[i].SetFloat("_SpecSmooth", m_SpecSmooth);
			m_Mats[i].SetFloat("_SpecularScale", m_SpecScale);
			m_Mats[i].SetFloat("_SpecularTranslationX", m_SpecTranslationX);
			m_Mats[i].SetFloat("_SpecularTranslationY", m_SpecTranslationY);
			m_Mats[i].SetFloat("_SpecularRotationX", m_SpecRotationX);
			m_Mats[i].SetFloat("_SpecularRotationY", m_SpecRotationY);
			m_Mats[i].SetFloat("_SpecularRotationZ", m_SpecRotationZ);
			m_Mats[i].SetFloat("_SpecularScaleX", m_SpecScaleX);
			m_Mats[i].SetFloat("_SpecularScaleY", m_SpecScaleY);
			m_Mats[i].SetFloat("_SpecularSplitX", m_SpecSplitX);
			m_Mats[i].SetFloat("_SpecularSplitY", m_SpecSplitY);

			m_Mats[i].SetColor("_RimColor", m_RimColor);
			m_Mats[i].SetFloat("_RimMin", m_RimMin);
			m_Mats[i].SetFloat("_RimMax", m_RimMax);

			m_Mats[i].SetColor("_OutlineColor", m_OutlineColor);
			m_Mats[i].SetFloat("_OutlineWidth", m_OutlineWidth);
			m_Mats[i].SetFloat("_ExpandFactor", m_OutlineExpand);
		}
	}

	/// <summary>
	/// Swaps one named texture on every cached material. A later UpdateSelfParameters rewrites
	/// _StylizedShadowTex and _RampTex from the fields, so setting those names here lasts only
	/// until then.
	/// </summary>
	public void SetMaterialsTexture(string name, Texture t)
	{
		for (int i = 0; i < m_Mats.Length; ++i)
			m_Mats[i].SetTexture(name, t);
	}

	/// <summary>
	/// The material instances Initialize took are this object's own.
	/// </summary>
	void OnDestroy()
	{
		if (m_Mats != null)
			foreach (Material m in m_Mats)
				Destroy(m);
	}
}
