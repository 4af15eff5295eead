/*
 * Gives the attached Image or SpriteRenderer its own material copy and pushes the tint, _Min,
 * _Border and an optional texture into it. When checkData is set and IgnoreAlpha is off, the
 * tint's alpha is lowered to checkData.Alpha for red when the main-eye text names the left eye,
 * and for blue when it names the right eye. Every other case stays opaque.
 */
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;

public class ColorBlueAndRed : MonoBehaviour
{
	public float Min;
	public float Border;
	public Color Color;
	public bool IgnoreAlpha;

	[HideInInspector]
	public Texture2D Texture2D;
	[HideInInspector]
	public Material material;

	[HideInInspector]
	public static TreatManager.AdjuectData checkData;
	public bool isRed;

	void Start()
	{
		GetMaterial();
		if (!IgnoreAlpha && checkData != null)
		{
			if (checkData.mainEye == "左眼为主导眼" || checkData.mainEye == "左眼被抑制")
			{
				// Unity's Color equality includes alpha, so only an opaque pure red matches here.
				if (Color == Color.red)
				{
					Color.a = checkData.Alpha;
					isRed = true;
				}
				else
				{
					Color.a = 1;
				}
			}
			else if (checkData.mainEye == "右眼为主导眼" || checkData.mainEye == "右眼被抑制")
			{
				if (Color == Color.blue)
				{
					Color.a = checkData.Alpha;
					isRed = false;
				}
				else
				{
					Color.a = 1;
				}
			}
			else
			{
				Color.a = 1;
			}
		}

		material.SetColor("_Color", Color);
		material.SetFloat("_Min", Min);
		material.SetFloat("_Border", Border);

		if (Texture2D != null)
		{
			material.SetTexture("_MainTex", Texture2D);
		}
	}

	/// <summary>
	/// Recomputes alpha from the isRed flag that Start sets in the eye cases, not from the color;
	/// checkData must be non-null. Example: left eye dominant, isRed true and Alpha 0.4 give alpha
	/// 0.4, while a blue instance gets 1.
	/// </summary>
	public void DoInit()
	{
		float a = 1f;
		if (checkData.mainEye == "左眼为主导眼" || checkData.mainEye == "左眼被抑制")
		{
			if (isRed)
			{
				a = checkData.Alpha;
			}
		}
		if (checkData.mainEye == "右眼为主导眼" || checkData.mainEye == "右眼被抑制")
		{
			if (!isRed)
			{
				a = checkData.Alpha;
			}
		}
		Color.a = a;
		material.SetColor("_Color", Color);
	}

	public void SetMin(float min)
	{
		Min = min;
		GetMaterial();
		material.SetFloat("_Min", min);
	}

	public void SetBorder(float border)
	{
		Border = border;
		GetMaterial();
		material.SetFloat("_Border", border);
	}

	public void SetColor(Color color)
	{
		Color = color;
		if (!IgnoreAlpha&&checkData!=null)
		{
			if (checkData.mainEye == "左眼为主导眼" || checkData.mainEye == "左眼被抑制")
			{
				if (Color == Color.red)
				{
					Color.a = checkData.Alpha;
				}
				else
				{
					Color.a = 1;
				}
			}
			else if (checkData.mainEye == "右眼为主导眼" || checkData.mainEye == "右眼被抑制")
			{
				if (Color == Color.blue)
				{
					Color.a = checkData.Alpha;
				}
				else
				{
					Color.a = 1;
				}
			}
			else
			{
				Color.a = 1;
			}
		}
		GetMaterial();
		material.SetColor("_Color", Color);
	}

	/// <summary>
	/// Copies the material once so later changes affect only this object; the Set methods call it
	/// as well, so they work even before Start.
	/// </summary>
	private void GetMaterial()
	{
		if (material != null)
		{
			return;
		}
		Image image = GetComponent<Image>();
		if (image != null)
		{
			material = new Material(image.material);
			image.material = material;
		}
		else
		{
			material = new Material(GetComponent<SpriteRenderer>().material);
			GetComponent<SpriteRenderer>().material = material;
		}
	}
}
