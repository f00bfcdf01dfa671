/*
 * Imports a legacy settings folder into an IGuardian. It reads the old user list, signature levels
 * and active/results-log flags through OldByalah, then writes them into the given guardian's
 * users, groups, signature manager and global settings. The current user's OverrideAllowModifying
 * flag is set for the import and cleared again before each later return. The method returns false
 * when the file is missing or the old settings fail to read, and true otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Guardian.Legacy;
using UserLevelEnum = CalroVex.Common.PublicInterfaces.Utils.Guardian.Legacy.LegacyGuardianUserLevelEnum;

namespace CalroVex.Common.Guardian.Legacy
{
    public static class LegacyGuardianReader
    {
        public static bool ReadOldIntoNew(
            IGuardian importTo, 
            string legacyFilePath, 
            Dictionary<UserLevelEnum, Guid> levelToGroupMapping)
        {
            if (!File.Exists(legacyFilePath))
            {
                return false;
            }
            // override the lock.
            ((User.CurrentGuardianUser)importTo.CurrentUser).OverrideAllowModifying = true;

            // Only the file's folder is passed on, because OldByalah reads fixed file names from
            // that folder; the path given here is only checked for existence.
            string folderPath = Path.GetDirectoryName(legacyFilePath);
            var byalah = new OldByalah(folderPath, true);
            // An empty path makes ReadSettingsFile fall back to the ILULS.CSIO file in the folder.
            if (!byalah.ReadSettingsFile(String.Empty))
            {
                // lock it back up
                ((User.CurrentGuardianUser)importTo.CurrentUser).OverrideAllowModifying = false;
                return false;
            }

            // deal with users
            foreach(var user in byalah.UserLevelStore.UserDictionary)
            {
                // Stays Guid.Empty when the user's level has no entry in the mapping or is not one
                // of the three levels handled below.
                Guid groupId = Guid.Empty;
                
                switch (user.Value)
                {
                    case UserLevelEnum.Operator:
                        {
                            if (levelToGroupMapping.ContainsKey(UserLevelEnum.Operator))
                            {
                                groupId = levelToGroupMapping[UserLevelEnum.Operator];
                            }
                            break;
                        }
                    case UserLevelEnum.TechnicalSpecialist:
                        {
                            if (levelToGroupMapping.ContainsKey(UserLevelEnum.TechnicalSpecialist))
                            {
                                groupId = levelToGroupMapping[UserLevelEnum.TechnicalSpecialist];
                            }
                            break;
                        }
                    case UserLevelEnum.Administrator:
                        {
                            if (levelToGroupMapping.ContainsKey(UserLevelEnum.Administrator))
                            {
                                groupId = levelToGroupMapping[UserLevelEnum.Administrator];
                            }
                            break;
                        }
                }
                var userToAdd = new User.GuardianUser(user.Key, groupId);

                importTo.UserManager.AddUser(user.Key.ToString(),groupId);

                // The user is added to a group only when a group with that id exists; otherwise
                // the user is created only through UserManager.
                if(importTo.GroupManager.Groups.Any(x => x.Id == groupId))
                {
                    importTo.GroupManager[groupId].AddUser(userToAdd);
                }
            }

            // Existing signature levels are removed first, so the import replaces the current set
            // rather than merging with it.
            foreach (var sig in importTo.ElectronicSignatureManager.Levels)
            {
                importTo.ElectronicSignatureManager.RemoveSignatureLevel(sig.UniqueIdentifier);
            }

            foreach (var sig in byalah.SignatureLevels)
            {
                // Each legacy level gets a fresh Guid; only its meaning text and numeric level are
                // carried over.
                importTo.ElectronicSignatureManager.SetSignatureLevel(InterfaceToClassFactory.CreateSignatureLevel(Guid.NewGuid(), sig.MeaningOfSignature,
                                                                sig.SignatureLevel));
            }

            importTo.GlobalSettings.ModifySetting(SettingConstants.IsActiveSettingGuid, byalah.UserLevelStore.Active);

            importTo.GlobalSettings.ModifySetting(SettingConstants.ResultsLogEnabledSetting,
                byalah.UserLevelStore.ResultsLog);

            // lock it back up
            ((User.CurrentGuardianUser)importTo.CurrentUser).OverrideAllowModifying = false;

            return true;
        }
    }
}
