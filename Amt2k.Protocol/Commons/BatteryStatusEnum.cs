namespace Amt2k.Protocol
{
    public enum BatteryStatusEnum
    {
        // Verifica se bateria esta baixa ou nao
        BateriaBaixa = 0x00,
        BateriaAtiva = 0x01,
        BateriaAusente = 0x02,

        // Nâo encontrada...
        NaoIdentificado = 3,
        Indisponivel = 4,

        /// <summary>
        /// English aliases reuse the values above, so ToString may return either name.
        /// </summary>
        Active = BateriaAtiva,
        Absent = BateriaAusente,
        Low = BateriaBaixa,
        Unknown = NaoIdentificado,
        Ignore = Indisponivel
    }
}
