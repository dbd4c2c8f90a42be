// Stand-in for the Amazon device store's billing, which can't be had here either: it answers as the
// Android stand-in does, so every purchase fails unpaid.
public class InAppShopPlatform_amazon : InAppShopPlatform_android
{
}
