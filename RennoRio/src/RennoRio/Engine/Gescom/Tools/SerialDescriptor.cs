namespace RennoRio.Engine.Gescom.Tools
{
    /// <summary>
    /// Déscripteur de numéros de série
    /// </summary>
    public class SerialDescriptor
    {
        /// <summary>
        /// Starts empty but the constructor always overwrites it, so a null argument leaves
        /// NumSerie null.
        /// </summary>
        string m_NumSerie = "";
        bool m_Outward = false;
        /// <summary>
        /// Evaluated once per instance before the constructor body runs, so two descriptors with
        /// the same serial and direction still carry different identifiers.
        /// </summary>
        internal string Identifier = MercatorApi.Api.Ident();

        /// <summary>
        /// Contructeur avec les informations d'un numéro de série
        /// </summary>
        /// <param name="num_serie">Numéro de série</param>
        /// <param name="outward">Sortie = true, Entrée = false</param>
        public SerialDescriptor(string num_serie, bool outward)
        {
            m_NumSerie = num_serie;
            m_Outward = outward;

        }

        /// <summary>
        /// Numéro de série
        /// </summary>
        public string NumSerie
        {
            get
            {
                return this.m_NumSerie;
            }
        }

        /// <summary>
        /// Sortie = true, Entrée = false
        /// </summary>
        public bool Outward
        {
            get
            {
                return m_Outward;
            }
        }
    }
}
