/*
 * GiftMessage bundles a gift, its count and the prize icon that shows it.
 */
using SmartLocalization;

public struct GiftMessage {
	public GiftManager.Gift gift ;
	public int count ;
	public PrizeIconScript prizeGO ;
}
