using UnityEngine;
using System;

[Serializable]
public struct ShopItemUpgrade {
	public string textDamage;
	[Tooltip("Цена за улучшения")]
	public PriceInCoins price;
	/// <summary>
	/// Заполнение полоски индифицирующей значение урона обьекта в процентах.
	/// </summary>
	[SerializeField]
	[Tooltip("На сколько заполнять полоску индифицирующую значение урона обьекта в процентах")]
	[Range(0, 100)]
	private float damage_bar_amount;

	public float fillAmountDamageBar {
		get {
			return damage_bar_amount / 100;
		}
	}
	[HideInInspector]
	public float previousFillAmountDamageBar;

	/// <summary>
	/// Заполнение полоски индифицирующей значение радиуса обьекта в процентах.
	/// </summary>
	[Range(0, 100)]
	[SerializeField]
	[Tooltip("На сколько заполнять полоску индифицирующую значение радиуса обьекта в процентах")]
	private float radius_bar_amount;

	public float fillAmountRadiusBar {
		get {
			return radius_bar_amount / 100;
		}
	}

	[HideInInspector]
	public float previousFillAmountRadiusBar;

	public string textRadius;

}
