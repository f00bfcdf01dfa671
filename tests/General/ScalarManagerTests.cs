using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using Xunit;

namespace CalroVex.Tests.General
{
    public class ScalarManagerTests
    {
        /// <summary>
        /// A loaded scalar definition whose name is already taken (in another case) is refused whole: its id is not
        /// left registered without its name.
        /// </summary>
        [Fact]
        public void AScalarWhoseNameIsTakenIsNotAddedUnderItsId()
        {
            var id = Guid.NewGuid();
            string definitions = "<Document><Scalars><Scalar><ID>" + id + "</ID><Name>GENERIC</Name><StorageType>Double</StorageType></Scalar></Scalars></Document>";
            Assert.ThrowsAny<ArgumentException>(() => ScalarManager2.Instance.LoadFromResources(new MemoryStream(Encoding.UTF8.GetBytes(definitions))));
            Assert.False(ScalarManager2.Instance.Contains(id));
        }
    }
}
