/*
 * Declares AssetLogViewModel with no access modifier, so internal, and no members.
 */
namespace ItServiceV1.ViewModel.Ams
{
    class AssetLogViewModel
    {
    }
}
