/*
 * Keeps the list of electronic signature levels in a binary file and hands callers copies of it.
 * The constructor loads the file unless the guardian feature is off; GuardianNowEnabled loads it
 * later. When the file is missing or cannot be read, loading falls back to three default levels
 * and saves them. Every change through the Levels setter or AddSignatureLevel is saved at once.
 * Reading goes through the shared fast-serialization helper, which handles the header around the
 * content.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.Guardian.Events;
using CalroVex.Common.Guardian.Properties;
using CalroVex.Common.Guardian.User;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Guardian.Legacy;

namespace CalroVex.Common.Guardian.Legacy
{
    #region ElectronicSignatureStore

    internal class ElectronicSignatureStore : IElectronicSignatureStore, IVeryFastSerializable
    {
        private const ushort NotifyElectronicSignatureStoreCorrupted = 10607;
        private const ushort NotifyFailedToSaveElectronicSignatureStore = 10608;
        private readonly string _electronicSignatureDataFile;
        private readonly IGuardianLogger _logger;

        /// <summary>
        /// Expected to hold GuardianSignatureLevel objects only, since Levels and FastWriteContent
        /// cast each entry to that class.
        /// </summary>
        private List<IGuardianSignatureLevel> _levels = new List<IGuardianSignatureLevel>();

        public ElectronicSignatureStore(IGuardianLogger logger,
            string signatureFilePath,
            bool guardianEnabled = true)
        {
            _logger = logger;
            _electronicSignatureDataFile = signatureFilePath;
            if (guardianEnabled)
            {
                LoadSignatureLevels();
            }
        }

        public List<IGuardianSignatureLevel> Levels
        {
            get
            {
                // Clones every level into clonedLevels and returns the clones, so callers cannot
                // change the stored levels directly.
                var clonedLevels = new List<IGuardianSignatureLevel>();
                foreach (var l in _levels)
                {
                    var clonedLevel = (l as GuardianSignatureLevel).Clone();
                    clonedLevels.Add(clonedLevel as IGuardianSignatureLevel);
                }

                return clonedLevels;
            }
            set
            {
                // Stored entries are clones, so later changes to the caller's objects are not seen
                // here; a null value keeps the current levels but still triggers a save.
                if (value != null)
                {
                    _levels.Clear();
                    foreach (var l in value)
                    {
                        var clonedLevel = (l as GuardianSignatureLevel).Clone();
                        _levels.Add(clonedLevel as IGuardianSignatureLevel);
                    }
                }

                SaveSignatureLevels();
            }
        }

        public void GuardianNowEnabled()
        {
            LoadSignatureLevels();
        }

        #region Persistence
        /// <summary>
        /// Returns true only when the file existed and was read; the default path returns false
        /// even though the list is then filled.
        /// </summary>
        private bool LoadSignatureLevels()
        {
            var success = false;

            if (System.IO.File.Exists(_electronicSignatureDataFile))
            {
                try
                {
                    using (var fs = new System.IO.FileStream(_electronicSignatureDataFile, System.IO.FileMode.Open))
                    {
                        using (var sr = new System.IO.BinaryReader(fs))
                        {
                            // The null log and context are passed on to the read helper and to
                            // each level's FastRead.
                            success = FastRead(sr, null, null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged as a corrupted settings file, and the defaults then
                    // replace whatever was partly read.
                    _logger.LogMessage(
                        new GuardianEventArg(NotificationMessageEnum.SettingFileCorrupted, ex));

                    // In case of an exception on read, we want to restore the result file to a clean state
                    _levels.Clear();
                    _levels.Add(new GuardianSignatureLevel(Resources.Completed, 1));
                    _levels.Add(new GuardianSignatureLevel(Resources.Verified, 2));
                    _levels.Add(new GuardianSignatureLevel(Resources.Authorized, 3));
                    SaveSignatureLevels();
                }
            }
            else
            {
                // The defaults, numbered 1 to 3, are saved at once so that a later load finds a
                // file.
                _levels.Add(new GuardianSignatureLevel(Resources.Completed, 1));
                _levels.Add(new GuardianSignatureLevel(Resources.Verified, 2));
                _levels.Add(new GuardianSignatureLevel(Resources.Authorized, 3));
                SaveSignatureLevels();
            }

            return success;
        }

        /// <summary>
        /// Logs and returns false when opening or writing the file throws; FastWrite receives the
        /// writer for the whole store.
        /// </summary>
        private bool SaveSignatureLevels()
        {
            var success = false;

            try
            {
                using (var fs = new System.IO.FileStream(_electronicSignatureDataFile,
                    System.IO.FileMode.OpenOrCreate))
                {
                    using (var sr = new System.IO.BinaryWriter(fs))
                    {
                        FastWrite(sr, null);
                        success = true;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogMessage(new GuardianEventArg(NotificationMessageEnum.FailedToSaveSettings,
                    ex));
            }

            return success;
        }

        public bool AddSignatureLevel(string meaningOfSignature, int signatureLevel)
        {
            // No check for a duplicate meaning or level number, and the result is false when the
            // save fails.
            _levels.Add(new GuardianSignatureLevel(meaningOfSignature, signatureLevel));
            return SaveSignatureLevels();
        }
        #endregion

        #region FastSerialization

        public virtual void FastWrite(System.IO.BinaryWriter writer, object o)
        {
        }

        /// <summary>
        /// PreRead is given ObjectTypeId and Version and reports the stored version and main
        /// length; the content is read and PostRead called only when PreRead succeeds, otherwise
        /// the result is false.
        /// </summary>
        public bool FastRead(
            System.IO.BinaryReader reader,
            IFastSerializationLog log,
            object o)
        {
            FastSerializationReadHelper2 fastSerializationReadHelper =
                new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte thisVersion;
            int thisMainLength;

            bool success = fastSerializationReadHelper.PreRead(out thisVersion, out thisMainLength);
            if (success)
            {
                success = FastReadContent(reader, log, thisVersion, o);
                fastSerializationReadHelper.PostRead();
            }

            return success;
        }

        private bool FastReadContent(
            System.IO.BinaryReader reader,
            IFastSerializationLog log,
            byte thisVersion,
            object o)
        {
            // Clearing first makes a load replace the levels instead of appending to them.
            _levels.Clear();

            // The content is a 32-bit count followed by that many levels; a level whose FastRead
            // returns false is skipped, so a count of 3 with one failed read leaves two levels,
            // and the method returns true either way.
            var numSignatures = reader.ReadInt32();

            for (int i = 0; i < numSignatures; i++)
            {
                var story = new GuardianSignatureLevel();
                if (story.FastRead(reader, log, o))
                {
                    _levels.Add(story);
                }
            }

            return true;
        }

        private void FastWriteContent(System.IO.BinaryWriter writer, object o)
        {
            // Mirrors FastReadContent: the count as a 32-bit int, then each level in list order.
            writer.Write(_levels.Count);

            for (int i = 0; i < _levels.Count; i++)
            {
                (_levels[i] as GuardianSignatureLevel).FastWrite(writer, o);
            }
        }

        /// <summary>
        /// Type id and version passed to the read helper for its header check.
        /// </summary>
        private short ObjectTypeId
        {
            get { return 9367; }
        }

        private byte Version
        {
            get { return 1; }
        }
        #endregion
    }
    #endregion
}
