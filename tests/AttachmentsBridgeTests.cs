/*
 * Checks with hand-built memory that copying an ATTACHMENT_ID shares one reference-counted string
 * block, and that releasing the copy gives the reference back.
 */
using Xunit;

namespace GALNOLIN.Tests {
    public unsafe class AttachmentsBridgeTests {
        [Fact]
        public void AttachmentIdSharesItsStringDataUntilReleased() {
            // ATL CStringData: manager 0, length 4, alloc length 8, references 12, characters at 16.
            int* data = (int*)Module1.@new(16u + 8u);
            data[1] = 2; data[2] = 3; data[3] = 1;
            ((char*)(data + 4))[0] = 'i'; ((char*)(data + 4))[1] = 'd';
            int source = (int)(data + 4);
            int target = 0;

            // Copying leaves target holding the same pointer and raises the count from 1 to 2;
            // Release lowers it to 1 and leaves the characters in place.
            ATTACHMENT_ID.CopyFrom((ATTACHMENT_ID*)&target, (ATTACHMENT_ID*)&source);
            Assert.Equal(source, target);
            Assert.Equal(2, data[3]);

            ATTACHMENT_ID.Release((ATTACHMENT_ID*)&target);
            Assert.Equal(1, data[3]);
            Assert.Equal("id", new string((char*)source, 0, 2));
        }
    }
}
