/*
 * An ad item of the LORLEZA ads settings: the common item plus the config's place.
 */
public class AdsItem_LORLEZA : AdsItem
{
    public string place;
}
