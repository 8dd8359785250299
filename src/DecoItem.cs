/// <summary>
/// Deco shop items, with NONE at 0 and COUNT last. AddDeco loops from 1 up to COUNT-1 and uses each
/// name as the item class sent to Flash.
/// </summary>
public enum DecoItem
{
NONE = 0,
deco_africa_aloe = 1,
deco_africa_baskets = 2,
deco_africa_cactus = 3,
deco_africa_caveart = 4,
deco_africa_ceilingfan = 5,
deco_africa_desertrose = 6,
deco_africa_drums = 7,
deco_africa_fruits = 8,
deco_africa_giraf = 9,
deco_africa_jug = 10,
deco_africa_jugchain = 11,
deco_africa_mask1 = 12,
deco_africa_mask2 = 13,
deco_africa_oillamp = 14,
deco_africa_palmtree = 15,
deco_africa_rug1 = 16,
deco_africa_rug2 = 17,
deco_africa_torch = 18,
deco_africa_totempole = 19,
deco_africa_windxylophone = 20,
// Last entry, needed for enumerations
COUNT = 21
}
