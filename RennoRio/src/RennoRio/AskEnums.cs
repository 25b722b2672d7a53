namespace RennoRio
{
    /// <summary>
    /// Answer given in advance by a BeforeAnswer... handler: Ask shows the question, DontAsk takes the
    /// positive answer (Yes / OK) without asking, the others give that answer without asking.
    /// </summary>
    public enum YesNoAskEnum { Ask, DontAsk, No }

    public enum YesNoCancelAskEnum { Ask, DontAsk, No, Cancel }

    public enum OkCancelAskEnum { Ask, DontAsk, Cancel }
}
