/*
 * Holds unmanaged pointers to an attachments controller, notifier, clipboard wrapper and undo-redo
 * wrapper, each stored exactly as its setter receives it. Dispose() calls Dispose(true), which
 * runs Cleanup, whose body is empty, and then suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;
using libAttachments2;

public class AttachmentWrapper : IAttachmentsTabWrapper, IDisposable {
    // Fields
    private unsafe IAttachmentsController* m_pController;
    private unsafe IAttachmentTab2Notifier* m_pNotifier;
    private unsafe IAttachmentsModel* m_pModel;
    private unsafe IAttachmentsClipboardWrapper* m_pClipboardWrapper;
    private unsafe IUndoRedoWrapper* m_pUndoRedoWrapper;

    // Methods
    public unsafe AttachmentWrapper() {
        this.m_pController = null;
    }

    private void Cleanup() { }

    public unsafe void SetAttachmentControler(IAttachmentsController* pController) {
        this.m_pController = pController;
    }

    public unsafe void SetAttachmentNotifier(IAttachmentTab2Notifier* pNotifier) {
        this.m_pNotifier = pNotifier;
    }

    public unsafe void SetClipboardWrapper(IAttachmentsClipboardWrapper* pWrapper) {
        this.m_pClipboardWrapper = pWrapper;
    }

    public unsafe void SetUndoRedoWrapper(IUndoRedoWrapper* pUndoRedoWrapper) {
        this.m_pUndoRedoWrapper = pUndoRedoWrapper;
    }

    /// <summary>
    /// Cleanup runs only when disposing is true, and the flag is marshalled as a one-byte value.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
            this.Cleanup();
        }
    }

    public void Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
