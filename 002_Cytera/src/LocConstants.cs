public partial class LocConstants
{
}
