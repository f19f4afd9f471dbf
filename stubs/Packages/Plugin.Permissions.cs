// Replaces the NuGet package "Plugin.Permissions" (namespaces Plugin.Permissions and Plugin.Permissions.Abstractions),
// which NuGet does not serve here. The phone's permission dialog is not rebuilt: this stand-in answers Granted.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Location
    }

    public enum PermissionStatus
    {
        Granted
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new GrantedPermissions();

        class GrantedPermissions : IPermissions
        {
            /// <summary>
            /// Every permission reports Granted without asking. Plugin.Permissions returns the
            /// platform's actual status, which may be denied or unknown.
            /// </summary>
            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
                => Task.FromResult(PermissionStatus.Granted);

            public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
                => Task.FromResult(false);

            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
                => Task.FromResult(permissions.Distinct().ToDictionary(p => p, p => PermissionStatus.Granted));
        }
    }
}
