// Stand-in for the second device store's billing, which can't be had here either: it answers as
// InAppShopPlatform_android does, so every purchase fails unpaid.
public class InAppShopPlatform_amazon : InAppShopPlatform_android
{
}
