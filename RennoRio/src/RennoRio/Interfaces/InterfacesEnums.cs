namespace RennoRio.Interfaces
{
    /// <summary>Icon font a glyph is drawn from (IMainResources.DrawGlyph); the implementer defines the fonts it has.</summary>
    public enum GlyphFontsEnum { }

    /// <summary>How a PDF signature is applied (IPdfSigning); the implementer defines the behaviours it offers.</summary>
    public enum SignatureBehaviorEnum { }
}
