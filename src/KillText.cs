/*
 * Animates a UI text that shows a random kill saying. Start parks it one screen height above its
 * anchor. Each ShowNewMessage runs a coroutine that picks a saying, eases the text down toward
 * anchored y 0 for half a second while tilting it and flickering its alpha, then eases it back up
 * to screen height for half a second and clears the rotation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class KillText : MonoBehaviour 
{
	RectTransform rectTransform;
	
	void Start () 
	{
		rectTransform = GetComponent<RectTransform>();
		// Off-screen resting position, which the second half of each animation returns to.
		rectTransform.anchoredPosition = Vector2.up * Screen.height;
	}

	/// <summary>
	/// Pool of sayings; the integer Random.Range below excludes its upper bound, so every index
	/// from 0 to Length-1 can be chosen.
	/// </summary>
	string[] sayings = 
	{
		"TALLY HO",
		"I DINE TONIGHT",
		"FINGER LICKIN'",
		"IT'S CHOW TIME",
		"TEAM KILL",
		"SUPPERTIME",
		"I GOT THE MUNCHIES",
		"GLUTTONY IS SIN",
		"FIRE UP THE BBQ",
		"GRAB THE HOT SAUCE",
		"SEVEN HERBS AND SPICES",
		"I AM BECOME DEATH",
		"SOYLENT SNACK",
		"I HUNGER",
		"DINNER BELL RINGIN'",
		"CHUGGIN BLOOD",
		"MEDIUM RARE",
		"CORDON BLEU",
		"TASTES LIKE HORSE",
		"DINE AND DASH",
		"SAUCE, SAUCE, SAUCE",
		"BRING THE MEAT",
		"FLAVOR OF THE WEEK",
		"FANCY FEAST",
		"GOURMET",
		"LIKE MAMA USED TO MAKE",
		"EY, PEPTO BISMOL",
		"INDIGESTION",
		"REKT",
		"U WOT M8?",
		"ALL YOU CAN EAT",
		"SHRIMP?",
		"THE FINEST WINE",
		"JUMBO SHRIMP?",
		"LIVER PATE",
		"TASTY PEOPLE MEAT",
		"SOME CALL IT LONG PIG",
		"PINK HIDE COAT",
		"BONESAWWWW",
		"HIGH IN PROTEIN",
		"GOODBYE, FRIEND!",
		"SCURVY SETTING IN",
		"MMM... I LOVE PEOPLE",
		"!@%##*)^#^^@#",
		"FUEL THE HATE",
		"FEEEEEL THE HUNGER",
		"SMELLS GOOD",
		"HANNIBAL APPROVED",
		"VOMITORIUM",
		"THAT'S A SPICY MEATBALL",
		"FAIR TRADE",
		"FREE RANGE",
		"FLESH SNUGGIE",
		"TAXIBURGER",
		"BREAKFAST OF CHAMPIONS",
		"LUST THE DUST",
		"AND THAT'S HOW YOU GET ANTS",
		"YOUR MOVE, CREEP",
		"DO YOU WANNA LIVE FOREVER",
		"WHAT IS ONE THING YOU REGRET",
		"STARE INTO THE ABYSS",
		"BERMUDA BUFFET",
		"NOT FOR THE FAINT OF HEART",
		"COULD USE A LITTLE SALT",
		"FIVE DOLLARS A SCALP",
		"MEAT LOVERS",
		"I WANT MY BABY BACK BABY BACK RIBS",
		"IT TASTES BETTER WHEN IT'S FREE",
		"BLOOD ON THE SAND",
		"THERE MUST BE A BETTER WAY",
		"FIVE DOLLAR FOOTLONGS",
		"HUSKED.",
		"IDEAL MEAL",
		"CHEWY...",
		"THERE'S A HAIR IN MY MOUTH",
		"SWEEP THE LEG",
		"VIKING HAIRCUT",
		"USE ALL THE PARTS",
		"GIBBBBBED",
		"EAR NECKLACE",
		"WHERE'S THE BEEF?",
		"TOP OF THE PYRAMID",
		"AAAAGGGHHH",
		"EMBRACE THE VOID",
		"...NIHILISM",
		"GOODNIGHT, SWEET PRINCE",
		"OUT, DAMN SPOT!",
		"DESCENT INTO RADNESS",
		"GNAR",
		"TURBOSLICE",
		"TEN POUND SALAMI",
		"WHAT'S FOR DESERT",
		"\"BIG MEAT\"",
		"ORGAN DONOR",
		"EAT YOUR CRUSTS",
		"I LIKE SWORDS",
		"SEE YOU IN THE NINTH DEAD WORLD",
		"SALTY...",
		"SNAX",
		"TUBULAR",
		"I CAN'T BELIEVE IT'S NOT BUTTER"
	};
	
	public void ShowNewMessage()
	{
		StartCoroutine (newMessage ());
	}
	
	IEnumerator newMessage()
	{
		//pick a saying
		GetComponent<Text>().text = sayings [Random.Range (0, sayings.Length)];
		
		float progress = 0;
		float duration = 0.5f;
		while (progress < duration)
		{
			// Each frame moves 10% of the remaining distance, so the speed depends on frame rate:
			// from y 600 the next frames give 540, then 486, and so on, and the text may still be
			// short of 0 when the half second ends.
			rectTransform.anchoredPosition = Vector2.up * Mathf.Lerp (rectTransform.anchoredPosition3D.y, 0, 0.1f);
			// Tilts 0.01 degrees per frame about the screen-facing axis, so the total tilt also
			// grows with the frame count.
			transform.Rotate (Vector3.forward, 0.01f);
			progress += Time.deltaTime;
			//text transparency flickering
			Color color = GetComponent<Text>().color;
			// Alpha is redrawn at random between 0.8 and 1 each frame to make the flicker.
			color.a = Random.Range (0.8f, 1f);
			GetComponent<Text>().color = color;
			yield return null;
		}
		progress = 0;
		duration = 0.5f;
		while (progress < duration)
		{
			// Same 10% easing as above, now toward Screen.height, tilting back at twice the
			// per-frame rate.
			rectTransform.anchoredPosition = Vector2.up * Mathf.Lerp (rectTransform.anchoredPosition3D.y, Screen.height, 0.1f);
			transform.Rotate (Vector3.forward, -0.02f);
			progress += Time.deltaTime;
			yield return null;
		}
		// The two phases' tilts only cancel when their frame counts match, so the rotation is
		// cleared here to end upright.
		transform.rotation = Quaternion.identity;
	}
}
