namespace libAttachments2 {
    /// <summary>What the attachments tab holds of its native side: the wrapper that AttachmentWrapper is.</summary>
    public interface IAttachmentsTabWrapper {
    }
}
