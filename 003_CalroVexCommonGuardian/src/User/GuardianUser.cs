using System;

using System.Collections.Generic;




using CalroVex.Common.PublicInterfaces.Guardian;



namespace CalroVex.Common.Guardian.User

{
        /// <summary>
        /// User names are lower-cased in every constructor that takes one; the parameterless
        /// constructor and the Name setter do not lower-case.
        /// </summary>
        internal class GuardianUser : Notifyable, IGuardianUser

        {

                #region Fields

                private Guid _groupId = Guid.Empty;

                private List<IGuardianSignatureLevel> _signatureLevels = new List<IGuardianSignatureLevel>();

                #endregion



 #region Constructors

                /// <summary>
                /// Initializes a new instance of the <see cref="GuardianUser"/> class.
                /// </summary>
                /// <param name="name">user name</param>
                /// <param name="groupId">Guid of the group the user belongs to</param>
                public GuardianUser(string name, Guid groupId)

                {

                        Name = name.ToLower();
                        GroupId = groupId;

                }



                /// <summary>
                /// The levels list is stored by reference, not copied.
                /// </summary>
                public GuardianUser(string name, Guid groupId, List<IGuardianSignatureLevel> levels)

                {

                        Name = name.ToLower();
                        GroupId = groupId;
                        SignatureLevels = levels;
                }

                public GuardianUser(IGuardianUser user)

                {

                        // Keeps the same SignatureLevels list instance as the source user, so both
                        // objects share it.
                        Name = user.Name.ToLower();
                        GroupId = user.GroupId;
                        SignatureLevels = user.SignatureLevels;

                }

                public GuardianUser()

                {

                }

                #endregion



 #region Properties

                /// <summary>
                /// Name of the supervised guardian user
                /// </summary>
                public String Name { get; set; }



 /// <summary>
                /// Guid of the group this user belongs to
                /// </summary>
                public Guid GroupId { get { return _groupId; } set { _groupId = value; RaisePropertyChanged("GroupId"); } }

                /// <summary>
                /// Signature levels associated with the current user
                /// </summary>
                public List<IGuardianSignatureLevel> SignatureLevels { get { return _signatureLevels; } set { _signatureLevels = value; RaisePropertyChanged("SignatureLevels"); } }

                #endregion



 #region Methods

               public override String ToString()

                {
                        // A List prints as its type name here, not as its contents; the result is
                        // null-safe when SignatureLevels is null.
                        return Name + " ID: " + GroupId.ToString() + "Signature Levels: " + SignatureLevels?.ToString();
                }

                #endregion

        }

}
