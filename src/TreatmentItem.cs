/// <summary>
/// Lists the treatment items with implicit values numbered from zero in declaration order, so
/// item_anestheticinjection is the default. Inserting or reordering members shifts the number of
/// every later member.
/// </summary>
public enum TreatmentItem
{
	item_anestheticinjection,
	item_bandage,
	item_bandaid,
	item_dentalinstruments,
	item_ecg,
	item_forceps,
	item_germicide,
	item_magnifier,
	item_otoscope,
	item_petridish,
	item_pills,
	item_pillstripe,
	item_salivasample,
	item_scales,
	item_scalpel,
	item_shaver,
	item_stethoscope,
	item_stoolsample,
	item_suture,
	item_syringe,
	item_tonguedepressor,
	item_tube,
	item_ultrasonic,
	item_water,
	item_leaves,
	item_meat,
	item_straw,
	item_fleashampoo,
	item_xray,
	item_rasp,
	item_painkiller,
	item_dentaldrill,
	item_toothbrush,
	item_plunger,
	item_inlay,
	item_implant
}
