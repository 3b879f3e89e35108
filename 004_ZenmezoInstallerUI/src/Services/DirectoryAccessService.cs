/*
 * Decides whether the current Windows user holds a given set of file-system rights on a directory
 * or file. It walks the item's access rules, inherited ones included, and matches each rule
 * against the user's SID or group membership. An explicit deny covering all requested rights wins
 * outright. Otherwise an explicit allow grants access, and an inherited allow counts only if no
 * inherited deny covers the rights.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Zenmezo.Installer.UI.Services;

public class DirectoryAccessService
{
    /// <summary>
    /// Defaults to Modify, and any exception, such as a missing path or an unreadable ACL, yields
    /// false.
    /// </summary>
    public bool HasAccess(string directoryPath, FileSystemRights rights = FileSystemRights.Modify)
    {
        try
        {
            var directoryInfo = new DirectoryInfo(directoryPath);
            AuthorizationRuleCollection acl = directoryInfo.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
            return HasFileOrDirectoryAccess(rights, acl);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Unlike the directory overload, this one lets exceptions reach the caller.
    /// </summary>
    public bool HasAccess(FileInfo file, FileSystemRights right)
    {
        AuthorizationRuleCollection acl = file.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
        return HasFileOrDirectoryAccess(right, acl);
    }

    private bool HasFileOrDirectoryAccess(FileSystemRights right, AuthorizationRuleCollection acl)
    {
        WindowsIdentity currentUser = WindowsIdentity.GetCurrent();

        if (currentUser.User == null)
            throw new Exception("Failed to retrieve the current user.");

        var securityPrincipal = new WindowsPrincipal(currentUser);

        bool isAllowed = false;
        bool inheritedAllow = false;
        bool inheritedDeny = false;

        foreach (FileSystemAccessRule rule in acl)
        {
            // A rule applies when it names the user directly or any group the user belongs to.
            if (currentUser.User.Equals(rule.IdentityReference) || securityPrincipal.IsInRole(rule.IdentityReference as SecurityIdentifier))
            {
                if (rule.AccessControlType.Equals(AccessControlType.Deny))
                {
                    // A deny rule counts only if it covers every requested bit. A deny of Write
                    // alone is skipped when Modify is requested, since Write lacks Modify's other
                    // bits.
                    if ((rule.FileSystemRights & right) != right) continue;

                    if (rule.IsInherited)
                    {
                        inheritedDeny = true;
                        continue;
                    }

                    return false;
                }

                if (rule.AccessControlType.Equals(AccessControlType.Allow) && ((rule.FileSystemRights & right) == right))
                {
                    if (rule.IsInherited) inheritedAllow = true;
                    else isAllowed = true;
                }
            }
        }

        // Explicit allow takes precedence over an inherited deny; an inherited allow is cancelled
        // by an inherited deny.
        if (isAllowed) return true;
        if (inheritedAllow) return !inheritedDeny;
        return false;
    }
}
