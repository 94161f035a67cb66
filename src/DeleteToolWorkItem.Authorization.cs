/*
 * The delete tool's administrator check: the user is an administrator of the tool when the
 * authorization service allows the tool's resource without a consultant-client descriptor.
 */
using Torderel.Framework.Security.Authorization;

namespace Torderel.Tool.ErgSteu.Cleantool
{
    internal sealed partial class DeleteToolWorkItem
    {
        private bool IsAdmin()
        {
            var toolUri = NukoHelper.GenerateResourceUriFromRole("0000");
            return authorizationService.IsAllowed(
                ResourceInfo.CreateResourceInfoForOrdinalResourceRequest("T0000025", toolUri, null));
        }
    }
}
