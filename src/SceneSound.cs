/*
 * Scene-wide singleton that holds the audio clips other scripts play through the sound kit,
 * grouped by navigation, generic, UI, character and per-room use. It also holds the music and
 * ambiance sources that SceneController fades when moving between outdoors and indoors.
 */
using CalviLioKit;
using UnityEngine;

public class SceneSound : Singleton<SceneSound>
{
	[Header("Music & Ambiance Sounds")]
	public AudioClip backgroundMusic;
	public AudioClip backgroundAmbiance;
	/// <summary>
	/// Hidden in the inspector and not set in this class; SceneController fades these sources on
	/// depth changes outside room 3.
	/// </summary>
	[HideInInspector]
	public AudioSource musicSource;
	[HideInInspector]
	public AudioSource ambianceSource;

	/// <summary>
	/// SceneController plays enterStore when going indoors outside room 3, and closeStoreDoor when
	/// returning outdoors outside room 3.
	/// </summary>
	[Header("Navigation Sounds")]
    public AudioClip enterStore;
	public AudioClip closeStoreDoor;

	[Header("Generic Sounds")]
	public AudioClip openCashRegister;
    public AudioClip closeCashRegister;
	public AudioClip openMetalicBin;
	public AudioClip closeMetalicBin;
	public AudioClip openPlasticBin;
	public AudioClip closePlasticBin;
    public AudioClip onStoreOnBag;
    public AudioClip onOpenBag;
    public AudioClip onBagFull;
	public AudioClip OnLiquidRefill;
    public AudioClip OpenDoor;
    public AudioClip CloseDoor;
    public AudioClip OnTapSound;
    /// <summary>
    /// CashRegister plays this when it accepts register money.
    /// </summary>
    public AudioClip OnSuccess;
    public AudioClip OnCharacterCaptured;	
    public AudioClip OnSmoke;
    public AudioClip OnDrag;
    public AudioClip OnDrop;
    public AudioClip RunningWater;
    public AudioClip OnFaucetTap;
    public AudioClip metallicClack;
    public AudioClip metallicDrag;
	

	[Header("UI Sounds")]
	public AudioClip GenericButton;
    public AudioClip OpenWindow;
    public AudioClip CloseWindow;
	public AudioClip ParentalGateRightButton;
    public AudioClip ParentalGateWrongButton;
    public AudioClip ParentalGateSuccess;
    public AudioClip ChangeRoom;
    public AudioClip MoreApps;

	[Header("Character Open Mouth Sounds")]
    public AudioClip FatherOpenMouth;
    public AudioClip MotherOpenMouth;
	public AudioClip SonOpenMouth;
	public AudioClip DaughterOpenMouth;

    [Header("Character Generic Sounds")]
    public AudioClip CharacterDrinking;
    public AudioClip CharacterEating;
	
	[Header("Character Pickup Sounds")]
    public AudioClip FatherPickup;
    public AudioClip MotherPickup;
	public AudioClip SonPickup;
	public AudioClip DaughterPickup;
	public AudioClip BabyPickup;
	public AudioClip CatPickup;
	
	[Header("Character Change Clothes Sounds")]
	public AudioClip FatherChangeClothes;
	public AudioClip MotherChangeClothes;
	public AudioClip SonChangeClothes;
	public AudioClip DaughterChangeClothes;
	public AudioClip BabyChangeClothes;

	#region ROOMS
	/// <summary>
	/// The wooden door clip under "4 - Park" is the one SceneController plays for room index 3, so
	/// these headers count from 1 where room indices count from 0.
	/// </summary>
	[Header("1 - Restaurant")]
	public AudioClip cooking;
	public AudioClip finishedCooking;
	public AudioClip clock;

	[Header("2 - Supermarket")]
	public AudioClip barcodeReader;
	public AudioClip vendingMachineHit;
	public AudioClip vendingMachineDrop;
	public AudioClip gachaWhistle;
	public AudioClip onScale;

	[Header("3 - Boutique")]
	public AudioClip onTapOnAtm;
	public AudioClip openCloseCurtain;

	[Header("4 - Park")]
	public AudioClip onRideOn;
	/// <summary>
	/// Played by SceneController when entering room 3 indoors.
	/// </summary>
	public AudioClip openWoodenDoor;
	public AudioClip onTapBallonsAndSign;

	[Header("5 - Cafe")]
	public AudioClip DusterBroom;

	[Header("6 - Toy Store")]
	public AudioClip prepareUfo;
	public AudioClip groundingUfo;
	public AudioClip policeCar;
	public AudioClip helicopterLoop;
	public AudioClip warpGift;
	public AudioClip truckBoing;

	[Header("7 - Salon")]
	public AudioClip scissors;
	public AudioClip hairBrush;
	public AudioClip Shaver;
	public AudioClip HairDryer;
	public AudioClip OnTapSoap;
	public AudioClip PhoneConversation;
	public AudioClip FountainWater;
	#endregion
}
