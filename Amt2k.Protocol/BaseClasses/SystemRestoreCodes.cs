namespace Amt2k.Protocol
{
    /// <summary>
    /// Restore codes are numbered apart from opening codes: AC recovery is 0x04 here but the AC
    /// fault is 0x05 there, so neither array can index the other. Valid codes run 0x00 to 0x0D.
    /// </summary>
    public class SystemRestoreCodes
    {
        /// <summary>
        /// List of system restoration events besides zone restoration events.
        /// </summary>
        public string[] SystemRestoreCodesDictionary = new[]
        {
            "Bateria dispositivo sem fio OK", // 0x00
            "Jamming de RF recuperado", // 0x01
            "Supervisão dispositivo sem fio recuperada", // 0x02
            "Restauração bypass zona", // 0x03
            "Rede AC recuperada", // 0x04
            "Bateria do sistema baixa recuperada", // 0x05
            "Bateria do sistema presente", // 0x06
            "Linha telefônica recuperada", // 0x07
            "Ativação remota", // 0x08
            "Ativação automática", // 0x09
            "Ativação por uma tecla", // 0x0A
            "Ativação sob coação", // 0x0B
            "Restauração de tamper do teclado", // 0x0C
            "Restauração de tamper da sirene" // 0x0D
        };
    }
}
