/*
 * Holds the texts that protocol operations report and a list that gathers the ones actually
 * raised. Callers pick a message by its position in ErrorDictionary and add that string to the
 * ErrorList a central exposes. The general-settings code uses position 10 after a failed download
 * pass, 23 after a failed upload and 39 after a failed clock adjust. The type does no lookup or
 * formatting of its own; it only pairs a fixed table with a growable list.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol
{
    public class Errors
    {
        /// <summary>
        /// Collects raised messages in the order they were added. A failure that repeats adds the
        /// same string again, so three failed download attempts leave three equal entries. Nothing
        /// here counts or merges them.
        /// </summary>
        public List<string> ErrorList { get; set; }
        /// <summary>
        /// The position is the error code. Callers index with fixed integers, so inserting,
        /// removing or reordering an entry silently changes what every later code means, and an
        /// index above 44 throws IndexOutOfRangeException. The trailing index comments stop at 40;
        /// the four untagged entries after it are positions 41 to 44. The last of these is a hint
        /// for a time field in the range 00:00 to 23:59 rather than a failure.
        /// </summary>
        public string[] ErrorDictionary = {
                                              "ERRO DESCONHECIDO",                                  // 0
                                              "Erro na conexão TCP/IP",                             // 1
                                              "Erro ao enviar pacote para a central",               // 2
                                              "Erro ao receber pacote da central",                  // 3
                                              "Erro ao traduzir pacote",                            // 4
                                              "Erro ao enviar pacote de desconexão",                // 5
                                              "Erro ao ler dados da Aba Online",                    // 6
                                              "Erro ao ler informações de bateria",                 // 7
                                              "Erro ao ler informações de firmware",                // 8
                                              "Erro - espaço vazio",                                // 9
                                              "Erro ao baixar Aba Comunicações Gerais",             // 10
                                              "Erro ao baixar Aba Zonas",                           // 11
                                              "Erro ao baixar Aba Senhas",                          // 12
                                              "Erro ao baixar Aba Comunicação",                     // 13
                                              "Erro ao baixar Aba PGM",                             // 14
                                              "Erro ao baixar Aba Códigos de Eventos",              // 15
                                              "Erro ao baixar Aba Monitoramento IP",                // 16
                                              "Erro ao baixar Aba Ethernet",                        // 17
                                              "Erro ao baixar Aba GPRS",                            // 18
                                              "Erro ao baixar Aba Ativação/Desativação Programada", // 19
                                              "Erro ao baixar dispositivos sem fio",                // 20
                                              "Erro ao baixar eventos",                             // 21
                                              "Erro",                                               // 22
                                              "Erro ao enviar Configurações Gerais",                // 23
                                              "Erro ao enviar configurações de Zonas",              // 24
                                              "Erro ao enviar configurações de Senhas",             // 25
                                              "Erro ao enviar conifigurações de Comunicações",      // 26
                                              "Erro ao enviar configurações de PGM",                // 27
                                              "Erro ao enviar configurações de Códigos de Eventos", // 28
                                              "Erro ao enviar configurações de Monitoramento IP",   // 29
                                              "Erro ao enviar configurações de Ethernet",           // 30
                                              "Erro ao enviar configurações de GPRS",               // 31
                                              "Erro ao enviar configurações de Ativação/Desativação Programada", // 32
                                              "Erro ao enviar dispositivos sem fio",                // 33
                                              "Senha incorreta",                                    // 34
                                              "IP incorreto",                                       // 35
                                              "Porta incorreta",                                    // 36
                                              "Conta incorreta",                                    // 37
                                              "Erro durante o logout",                              // 38
                                              "Erro ao ajustar relógio/data",                       // 39
                                              "Erro ao desarmar o alarme",                          // 40
                                              "Erro ao ligar/desligar PGM",
                                              "Erro ao ativar/desativar partição",
                                              "Erro ao cancelar zona",
                                              "Campo horário (Formato: 00:00 - 23:59)"
                                          };

        public Errors()
        {
            // Creating the list here lets callers call Add right away without a null check;
            // ErrorDictionary needs no setup because its initializer fills it.
            ErrorList = new List<string>();
        }
    }
}
