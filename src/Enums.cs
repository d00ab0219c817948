/// <summary>
/// Popup styles; the names are also the title sprite's animation names.
/// </summary>
public enum PopupMgrStyle { help, oops, confirm, done, process }

/// <summary>
/// Store products, by their index in the product id list.
/// </summary>
public enum PRODUCTS { BONUSPACK_1 = 0, SELRIVO_500 = 1, SELRIVO_2500 = 2, SELRIVO_5000 = 3, SELRIVO_7500 = 4, SELRIVO_10000 = 5, SELRIVO_25000 = 6 }

public enum LEADERBOARDNAMES { SCORE = 0, JUJUBEES_SENT = 1 }

/// <summary>
/// The currency packs, in the order of their product ids 1 to 6.
/// </summary>
public enum BuyJujubeesItem { buy500, buy2500, buy5000, buy7500, buy10000, buy25000 }

/// <summary>
/// The store a build was made for.
/// </summary>
public enum AppDistributor { Unknown, Google, Amazon, Verizon, TMobile }

/// <summary>
/// The kind of a backend request.
/// </summary>
public enum RequestType { }
