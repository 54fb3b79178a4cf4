/*
 * Defines an id-and-label pair and a catalogue of static properties, each returning a fixed list
 * of such pairs with Portuguese display labels for one setting, such as sensor wiring, siren
 * current, report mode, PGM trigger, zone type or time offset. Every getter builds a new List on
 * each read, so a caller may sort or edit what it gets without affecting any other caller, at the
 * cost of one allocation per read. Ids are decimal strings, and insertion order is display order.
 * Ids are not always contiguous or ascending, so a stored value must be matched by Id, not by list
 * index. Many properties are per-model variants of a generic table: some keep its ids and drop
 * entries, while others reuse the ids with different labels.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    /// <summary>
    /// Holds one selectable choice. Id is the value a selection resolves to, and Name is the text
    /// shown for it. Both properties are public and writable, and nothing checks that Id parses as
    /// a number or is unique within a list.
    /// </summary>
    public class RadioOption
    {
        /// <summary>
        /// In every table below this is a base-10 integer such as "0" or "66", but it is stored as
        /// text. Compare it with string equality or parse it first; as strings, "10" sorts before
        /// "9", so ordering by Id without parsing scrambles the longer tables.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Portuguese label for display. The same label can appear in several tables under
        /// different ids (the fire zone type is 6 in one table and 7 in another), so Name is not a
        /// key.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Eight wiring choices with ids 0–7. Ids 0–3 are single-zone variants: plain, with tamper
        /// detection, with an end-of-line resistor and wiring-sabotage detection, and with all
        /// three. Ids 4–6 repeat ids 0, 1 and 3 for double zones, and id 7 is parallel duplication
        /// with short-circuit detection.
        /// </summary>
        public static List<RadioOption> GeneralActivateSensors
        {
            get
            {
                // A fresh list on every read means two reads return distinct instances, so
                // reference equality between them is always false.
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Zona simples, sem RFL (resistor de final de linha)"));
                list.Add(new RadioOption("1", "Zona simples, sem RFL e detecção de tamper"));
                list.Add(new RadioOption("2", "Zona simples, com RFL e detecção de sabotagem de fiação"));
                list.Add(new RadioOption("3", "Zona simples, com RFL, detecção de tamper e de sabotagem de fiação"));
                list.Add(new RadioOption("4", "Zona duplas, sem RFL (resistor de final de linha)"));
                list.Add(new RadioOption("5", "Zona duplas, sem RFL e detecção de tamper"));
                list.Add(new RadioOption("6", "Zona duplas, com RFL, detecção de tamper e de sabotagem de fiação"));
                list.Add(new RadioOption("7", "Duplicação em paralelo com detecção de curto-circuito"));

                // The caller owns the returned list. Adding or removing entries affects only that
                // instance, never later reads of this property.
                return list;
            }
        }

        /// <summary>
        /// Four current-limit pairs, siren first and auxiliary second. For example, id 2 selects
        /// 1.3 A siren and 0.7 A auxiliary. Ids 0 and 3 both give 0.5 A auxiliary but differ in
        /// siren current (1.0 A and 1.5 A).
        /// </summary>
        public static List<RadioOption> GeneralSirenMode
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "1.0A Sirene / 0.5A Auxiliar"));
                list.Add(new RadioOption("1", "1.0A Sirene / 1.0A Auxiliar"));
                list.Add(new RadioOption("2", "1.3A Sirene / 0.7A Auxiliar"));
                list.Add(new RadioOption("3", "1.5A Sirene / 0.5A Auxiliar"));

                return list;
            }
        }

        /// <summary>
        /// Three reporting protocols with ids 0–2. The two narrower variants below reuse these ids,
        /// so a value keeps its meaning in any table that contains it.
        /// </summary>
        public static List<RadioOption> CommunicationProtocol
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Contact ID"));
                list.Add(new RadioOption("1", "Contact ID programável"));
                list.Add(new RadioOption("2", "Ademco Express"));

                return list;
            }
        }

        /// <summary>
        /// Keeps ids 0 and 1 of CommunicationProtocol and omits id 2. A stored "2" therefore finds
        /// no entry here, and a lookup by Id must handle an empty result.
        /// </summary>
        public static List<RadioOption> CommunicationProtocolAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Contact ID"));
                list.Add(new RadioOption("1", "Contact ID programável"));

                return list;
            }
        }

        /// <summary>
        /// A single entry, id 0. A lookup for any other id returns nothing.
        /// </summary>
        public static List<RadioOption> CommunicationProtocol1016
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Contact ID"));

                return list;
            }
        }

        /// <summary>
        /// Nine report modes with ids 0–8. Id 0 disables reporting. Ids 1–3 and 4–6 form matching
        /// triples (regular, split, double), the first with the phone path and the second with IP.
        /// Id 7 mixes one IP and one phone path, and id 8 is radio.
        /// </summary>
        public static List<RadioOption> CommunicationReportMode
        {
            get
            {
                var list = new List<RadioOption>();
                // Id 0 means disabled in every report-mode table in this class, including the
                // model variants below.
                list.Add(new RadioOption("0", "Desabilitado"));
                list.Add(new RadioOption("1", "Regular Telefone/IP"));
                list.Add(new RadioOption("2", "Split Telefone"));
                list.Add(new RadioOption("3", "Duplo Telefone"));
                list.Add(new RadioOption("4", "Regular IP/Telefone"));
                list.Add(new RadioOption("5", "Split IP"));
                list.Add(new RadioOption("6", "Duplo IP"));
                list.Add(new RadioOption("7", "IP 1 e Telefone 1 (Duplo Mix)"));
                // Only this report-mode table offers id 8. The model-specific tables have no entry
                // for it.
                list.Add(new RadioOption("8", "Rádio"));

                return list;
            }
        }

        /// <summary>
        /// Three choices about Wi-Fi operation and power. Id 0 turns it off. Id 1 keeps it on and
        /// running from the battery after an AC failure. Id 2 keeps it on only while AC power is
        /// present.
        /// </summary>
        public static List<RadioOption> WifiSecurityType
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Wi-Fi Desabilitado"));
                list.Add(new RadioOption("1", "Wi-Fi Habilitado (em caso de falha na rede AC, opera na bateria)"));
                list.Add(new RadioOption("2", "Wi-Fi Habilitado (somente rede AC ativa)"));

                return list;
            }
        }

        /// <summary>
        /// Same ids and labels as CommunicationReportMode for 0–7, with id 8 (radio) left out, so
        /// the two lists agree on every id they share.
        /// </summary>
        public static List<RadioOption> CommunicationReportModeAMT2018
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Desabilitado"));
                list.Add(new RadioOption("1", "Regular Telefone/IP"));
                list.Add(new RadioOption("2", "Split Telefone"));
                list.Add(new RadioOption("3", "Duplo Telefone"));
                list.Add(new RadioOption("4", "Regular IP/Telefone"));
                list.Add(new RadioOption("5", "Split IP"));
                list.Add(new RadioOption("6", "Duplo IP"));
                list.Add(new RadioOption("7", "IP 1 e Telefone 1 (Duplo Mix)"));

                return list;
            }
        }

        /// <summary>
        /// Three ids taken from CommunicationReportMode, 0, 4 and 6, with the same labels. The gaps
        /// are kept, so index 1 holds id "4" rather than id "1"; selection must go through Id.
        /// </summary>
        public static List<RadioOption> CommunicationReportModeAMT1016
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Desabilitado"));
                list.Add(new RadioOption("4", "Regular IP/Telefone"));
                list.Add(new RadioOption("6", "Duplo IP"));

                return list;
            }
        }

        /// <summary>
        /// Six entries with ids 0, 1, 3, 4, 6 and 7. The split modes 2 and 5 are absent. Labels for
        /// ids 1 and 4 name only a single path, and id 7 is labelled simply as a double mix.
        /// </summary>
        public static List<RadioOption> CommunicationReportModeAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Desabilitado"));
                list.Add(new RadioOption("1", "Regular Telefone"));
                list.Add(new RadioOption("3", "Duplo Telefone"));
                list.Add(new RadioOption("4", "Regular IP"));
                list.Add(new RadioOption("6", "Duplo IP"));
                list.Add(new RadioOption("7", "Duplo Mix"));

                return list;
            }
        }

        /// <summary>
        /// Four orderings of the IP path, ids 0–3: ethernet only, GPRS only, ethernet then GPRS,
        /// and GPRS then ethernet.
        /// </summary>
        public static List<RadioOption> MonitoringIPCommunicationPriority
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Somente ethernet"));
                list.Add(new RadioOption("1", "Somente GPRS"));
                list.Add(new RadioOption("2", "Ethernet depois GPRS"));
                list.Add(new RadioOption("3", "GPRS depois ethernet"));

                return list;
            }
        }

        /// <summary>
        /// Only id 0 (ethernet only) from the four entries of MonitoringIPCommunicationPriority, so
        /// any GPRS-based value has no match here.
        /// </summary>
        public static List<RadioOption> MonitoringIPCommunicationPriority1016
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Somente ethernet"));

                return list;
            }
        }

        /// <summary>
        /// Fourteen trigger events for a PGM output, ids 0–13. Id 0 leaves the output driven by
        /// phone only, and id 11 ties it to zone 01 opening. The model variants below share this id
        /// range but do not always share these labels.
        /// </summary>
        public static List<RadioOption> PgmEvent
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Somente por telefone"));
                list.Add(new RadioOption("1", "Acionamento de senha"));
                list.Add(new RadioOption("2", "Ativação do sistema"));
                list.Add(new RadioOption("3", "Desativação do sistema"));
                list.Add(new RadioOption("4", "Reportagem de eventos"));
                list.Add(new RadioOption("5", "Falha na reportagem de eventos"));
                list.Add(new RadioOption("6", "Corte da linha telefônica"));
                list.Add(new RadioOption("7", "Corte ou curto-circuito da sirene"));
                list.Add(new RadioOption("8", "Disparo ou pânico"));
                list.Add(new RadioOption("9", "Disparo ou pânico silenciosos"));
                list.Add(new RadioOption("10", "Disparo de zona de incêndio"));
                list.Add(new RadioOption("11", "Abertura da zona 01"));
                list.Add(new RadioOption("12", "Dispositivo sem fio"));
                list.Add(new RadioOption("13", "Operar no modo sirene - Partição "));

                return list;
            }
        }

        /// <summary>
        /// Same id range 0–13 as PgmEvent. Ids 1–3, 5, 6, 8, 9 and 11 carry the same meaning, while
        /// 0, 4, 7, 10, 12 and 13 are relabelled: id 0 is software-only instead of phone-only, and
        /// id 4 is medical emergency instead of event reporting. A value therefore cannot be
        /// carried between the two tables by id alone.
        /// </summary>
        public static List<RadioOption> PgmEventAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Somente por Software"));
                list.Add(new RadioOption("1", "Acionamento por senha"));
                list.Add(new RadioOption("2", "Ativação do sistema"));
                list.Add(new RadioOption("3", "Desativação do sistema"));
                list.Add(new RadioOption("4", "Emergência médica"));
                list.Add(new RadioOption("5", "Falha na reportagem de eventos"));
                list.Add(new RadioOption("6", "Corte da linha telefônica"));
                list.Add(new RadioOption("7", "Falha de supervisão da sirene"));
                list.Add(new RadioOption("8", "Disparo ou pânico"));
                list.Add(new RadioOption("9", "Disparo ou pânico silenciosos"));
                list.Add(new RadioOption("10", "Emergência de incêndio"));
                list.Add(new RadioOption("11", "Abertura da zona 01"));
                list.Add(new RadioOption("12", "Controle remoto"));
                list.Add(new RadioOption("13", "Auto ativação/desativação programada "));

                return list;
            }
        }

        /// <summary>
        /// Identical to PgmEvent for ids 0–12. Only id 13 is missing.
        /// </summary>
        public static List<RadioOption> PgmEventAMT2018
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Somente por telefone"));
                list.Add(new RadioOption("1", "Acionamento de senha"));
                list.Add(new RadioOption("2", "Ativação do sistema"));
                list.Add(new RadioOption("3", "Desativação do sistema"));
                list.Add(new RadioOption("4", "Reportagem de eventos"));
                list.Add(new RadioOption("5", "Falha na reportagem de eventos"));
                list.Add(new RadioOption("6", "Corte da linha telefônica"));
                list.Add(new RadioOption("7", "Corte ou curto-circuito da sirene"));
                list.Add(new RadioOption("8", "Disparo ou pânico"));
                list.Add(new RadioOption("9", "Disparo ou pânico silenciosos"));
                list.Add(new RadioOption("10", "Disparo de zona de incêndio"));
                list.Add(new RadioOption("11", "Abertura da zona 01"));
                list.Add(new RadioOption("12", "Dispositivo sem fio"));

                return list;
            }
        }

        /// <summary>
        /// Eleven entries copied from PgmEvent with the same labels, but ids 0 and 6 are absent.
        /// The id is one ahead of the index up to id 5 and two ahead from id 7 on; index 5 holds id
        /// "7", for example.
        /// </summary>
        public static List<RadioOption> PgmEventAMT1016
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("1", "Acionamento de senha"));
                list.Add(new RadioOption("2", "Ativação do sistema"));
                list.Add(new RadioOption("3", "Desativação do sistema"));
                list.Add(new RadioOption("4", "Reportagem de eventos"));
                list.Add(new RadioOption("5", "Falha na reportagem de eventos"));
                list.Add(new RadioOption("7", "Corte ou curto-circuito da sirene"));
                list.Add(new RadioOption("8", "Disparo ou pânico"));
                list.Add(new RadioOption("9", "Disparo ou pânico silenciosos"));
                list.Add(new RadioOption("10", "Disparo de zona de incêndio"));
                list.Add(new RadioOption("11", "Abertura da zona 01"));
                list.Add(new RadioOption("12", "Dispositivo sem fio"));

                return list;
            }
        }

        /// <summary>
        /// Nine events with ids 0–8, numbered independently of PgmEvent. Here id 0 is system
        /// activation and id 2 is an audible trigger, whereas in PgmEvent id 0 is phone-only and id
        /// 2 is system activation.
        /// </summary>
        public static List<RadioOption> PgmEventANM24Net
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Ativação do sistema"));
                list.Add(new RadioOption("1", "Desativação do sistema"));
                list.Add(new RadioOption("2", "Disparo audível"));
                list.Add(new RadioOption("3", "Disparo silencioso"));
                list.Add(new RadioOption("4", "Pânico audível"));
                list.Add(new RadioOption("5", "Pânico silencioso"));
                list.Add(new RadioOption("6", "Abertura de zona 1"));
                list.Add(new RadioOption("7", "Controle remoto"));
                list.Add(new RadioOption("8", "Espelho da sirene"));

                return list;
            }
        }

        /// <summary>
        /// Eighty-one trigger sources arranged in ranges. Id 0 is a password or RF device. Ids 1–64
        /// are the trigger of zone N, where N equals the id. Ids 65–68 are arming of partitions
        /// A–D, ids 69–72 are the trigger of partitions A–D, and ids 73–80 are the trigger of block
        /// id − 72. For example, id 70 is one past 69 and so means partition B trigger, while id 76
        /// means block 4.
        /// </summary>
        public static List<RadioOption> PgmEvent4To19
        {
            get
            {
                // Entries are added in ascending order with no gaps, so unlike several tables
                // above, index equals id here (index 70 holds id "70").
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Acionamento por senha ou disp. RF"));
                list.Add(new RadioOption("1", "Acionamento por disparo da zona 01"));
                list.Add(new RadioOption("2", "Acionamento por disparo da zona 02"));
                list.Add(new RadioOption("3", "Acionamento por disparo da zona 03"));
                list.Add(new RadioOption("4", "Acionamento por disparo da zona 04"));
                list.Add(new RadioOption("5", "Acionamento por disparo da zona 05"));
                list.Add(new RadioOption("6", "Acionamento por disparo da zona 06"));
                list.Add(new RadioOption("7", "Acionamento por disparo da zona 07"));
                list.Add(new RadioOption("8", "Acionamento por disparo da zona 08"));
                list.Add(new RadioOption("9", "Acionamento por disparo da zona 09"));
                list.Add(new RadioOption("10", "Acionamento por disparo da zona 10"));
                list.Add(new RadioOption("11", "Acionamento por disparo da zona 11"));
                list.Add(new RadioOption("12", "Acionamento por disparo da zona 12"));
                list.Add(new RadioOption("13", "Acionamento por disparo da zona 13"));
                list.Add(new RadioOption("14", "Acionamento por disparo da zona 14"));
                list.Add(new RadioOption("15", "Acionamento por disparo da zona 15"));
                list.Add(new RadioOption("16", "Acionamento por disparo da zona 16"));
                list.Add(new RadioOption("17", "Acionamento por disparo da zona 17"));
                list.Add(new RadioOption("18", "Acionamento por disparo da zona 18"));
                list.Add(new RadioOption("19", "Acionamento por disparo da zona 19"));
                list.Add(new RadioOption("20", "Acionamento por disparo da zona 20"));
                list.Add(new RadioOption("21", "Acionamento por disparo da zona 21"));
                list.Add(new RadioOption("22", "Acionamento por disparo da zona 22"));
                list.Add(new RadioOption("23", "Acionamento por disparo da zona 23"));
                list.Add(new RadioOption("24", "Acionamento por disparo da zona 24"));
                list.Add(new RadioOption("25", "Acionamento por disparo da zona 25"));
                list.Add(new RadioOption("26", "Acionamento por disparo da zona 26"));
                list.Add(new RadioOption("27", "Acionamento por disparo da zona 27"));
                list.Add(new RadioOption("28", "Acionamento por disparo da zona 28"));
                list.Add(new RadioOption("29", "Acionamento por disparo da zona 29"));
                list.Add(new RadioOption("30", "Acionamento por disparo da zona 30"));
                list.Add(new RadioOption("31", "Acionamento por disparo da zona 31"));
                list.Add(new RadioOption("32", "Acionamento por disparo da zona 32"));
                list.Add(new RadioOption("33", "Acionamento por disparo da zona 33"));
                list.Add(new RadioOption("34", "Acionamento por disparo da zona 34"));
                list.Add(new RadioOption("35", "Acionamento por disparo da zona 35"));
                list.Add(new RadioOption("36", "Acionamento por disparo da zona 36"));
                list.Add(new RadioOption("37", "Acionamento por disparo da zona 37"));
                list.Add(new RadioOption("38", "Acionamento por disparo da zona 38"));
                list.Add(new RadioOption("39", "Acionamento por disparo da zona 39"));
                list.Add(new RadioOption("40", "Acionamento por disparo da zona 40"));
                list.Add(new RadioOption("41", "Acionamento por disparo da zona 41"));
                list.Add(new RadioOption("42", "Acionamento por disparo da zona 42"));
                list.Add(new RadioOption("43", "Acionamento por disparo da zona 43"));
                list.Add(new RadioOption("44", "Acionamento por disparo da zona 44"));
                list.Add(new RadioOption("45", "Acionamento por disparo da zona 45"));
                list.Add(new RadioOption("46", "Acionamento por disparo da zona 46"));
                list.Add(new RadioOption("47", "Acionamento por disparo da zona 47"));
                list.Add(new RadioOption("48", "Acionamento por disparo da zona 48"));
                list.Add(new RadioOption("49", "Acionamento por disparo da zona 49"));
                list.Add(new RadioOption("50", "Acionamento por disparo da zona 50"));
                list.Add(new RadioOption("51", "Acionamento por disparo da zona 51"));
                list.Add(new RadioOption("52", "Acionamento por disparo da zona 52"));
                list.Add(new RadioOption("53", "Acionamento por disparo da zona 53"));
                list.Add(new RadioOption("54", "Acionamento por disparo da zona 54"));
                list.Add(new RadioOption("55", "Acionamento por disparo da zona 55"));
                list.Add(new RadioOption("56", "Acionamento por disparo da zona 56"));
                list.Add(new RadioOption("57", "Acionamento por disparo da zona 57"));
                list.Add(new RadioOption("58", "Acionamento por disparo da zona 58"));
                list.Add(new RadioOption("59", "Acionamento por disparo da zona 59"));
                list.Add(new RadioOption("60", "Acionamento por disparo da zona 60"));
                list.Add(new RadioOption("61", "Acionamento por disparo da zona 61"));
                list.Add(new RadioOption("62", "Acionamento por disparo da zona 62"));
                list.Add(new RadioOption("63", "Acionamento por disparo da zona 63"));
                list.Add(new RadioOption("64", "Acionamento por disparo da zona 64"));
                // The partition ranges start right after zone 64. Adding zones would collide with
                // these ids unless the whole layout shifts.
                list.Add(new RadioOption("65", "Acionamento na ativação da partição A"));
                list.Add(new RadioOption("66", "Acionamento na ativação da partição B"));
                list.Add(new RadioOption("67", "Acionamento na ativação da partição C"));
                list.Add(new RadioOption("68", "Acionamento na ativação da partição D"));
                list.Add(new RadioOption("69", "Acionamento no disparo da partição A"));
                list.Add(new RadioOption("70", "Acionamento no disparo da partição B"));
                list.Add(new RadioOption("71", "Acionamento no disparo da partição C"));
                list.Add(new RadioOption("72", "Acionamento no disparo da partição D"));
                // Block number is id minus 72: id 73 is block 1 and id 80 is block 8.
                list.Add(new RadioOption("73", "Acionamento no disparo do bloco 1"));
                list.Add(new RadioOption("74", "Acionamento no disparo do bloco 2"));
                list.Add(new RadioOption("75", "Acionamento no disparo do bloco 3"));
                list.Add(new RadioOption("76", "Acionamento no disparo do bloco 4"));
                list.Add(new RadioOption("77", "Acionamento no disparo do bloco 5"));
                list.Add(new RadioOption("78", "Acionamento no disparo do bloco 6"));
                list.Add(new RadioOption("79", "Acionamento no disparo do bloco 7"));
                list.Add(new RadioOption("80", "Acionamento no disparo do bloco 8"));

                return list;
            }
        }

        /// <summary>
        /// Ten output modes. Id 0 is on/off. Ids 1–8 are a pulse lasting id seconds, so id 5 is a
        /// 5-second pulse. Id 9 keeps the output on for the siren time.
        /// </summary>
        public static List<RadioOption> PgmMode
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Liga/desliga"));
                list.Add(new RadioOption("1", "Pulso 1 segundo"));
                list.Add(new RadioOption("2", "Pulso 2 segundos"));
                list.Add(new RadioOption("3", "Pulso 3 segundos"));
                list.Add(new RadioOption("4", "Pulso 4 segundos"));
                list.Add(new RadioOption("5", "Pulso 5 segundos"));
                list.Add(new RadioOption("6", "Pulso 6 segundos"));
                list.Add(new RadioOption("7", "Pulso 7 segundos"));
                list.Add(new RadioOption("8", "Pulso 8 segundos"));
                list.Add(new RadioOption("9", "Pelo tempo de sirene"));

                return list;
            }
        }

        /// <summary>
        /// Same as PgmMode except id 9, which lasts for a programmed time instead of the siren
        /// time.
        /// </summary>
        public static List<RadioOption> PgmModeAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Liga/desliga"));
                list.Add(new RadioOption("1", "Pulso 1 segundo"));
                list.Add(new RadioOption("2", "Pulso 2 segundos"));
                list.Add(new RadioOption("3", "Pulso 3 segundos"));
                list.Add(new RadioOption("4", "Pulso 4 segundos"));
                list.Add(new RadioOption("5", "Pulso 5 segundos"));
                list.Add(new RadioOption("6", "Pulso 6 segundos"));
                list.Add(new RadioOption("7", "Pulso 7 segundos"));
                list.Add(new RadioOption("8", "Pulso 8 segundos"));
                list.Add(new RadioOption("9", "Pelo tempo programado"));

                return list;
            }
        }

        /// <summary>
        /// Pulses stop at 7 seconds here. Id 8 becomes a timed mode and id 9 mirrors the siren, so
        /// id 8 is not the 8-second pulse it is in PgmMode.
        /// </summary>
        public static List<RadioOption> PgmModeAnm24Net
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Liga/desliga"));
                list.Add(new RadioOption("1", "Pulso 1 segundo"));
                list.Add(new RadioOption("2", "Pulso 2 segundos"));
                list.Add(new RadioOption("3", "Pulso 3 segundos"));
                list.Add(new RadioOption("4", "Pulso 4 segundos"));
                list.Add(new RadioOption("5", "Pulso 5 segundos"));
                list.Add(new RadioOption("6", "Pulso 6 segundos"));
                list.Add(new RadioOption("7", "Pulso 7 segundos"));
                list.Add(new RadioOption("8", "Temporizada"));
                list.Add(new RadioOption("9", "Espelho da sirene"));

                return list;
            }
        }

        /// <summary>
        /// Ids 1–5, with no id 0. The period is 36 minutes times the id, so id 3 gives 3 × 36 = 108
        /// minutes and id 5 gives 180.
        /// </summary>
        public static List<RadioOption> SmartSupervisionTime
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("1", "36 minutos"));
                list.Add(new RadioOption("2", "72 minutos"));
                list.Add(new RadioOption("3", "108 minutos"));
                list.Add(new RadioOption("4", "144 minutos"));
                list.Add(new RadioOption("5", "180 minutos"));

                return list;
            }
        }

        /// <summary>
        /// Id 0 means no partition. Ids 1–4 map to the letters A–D by letter = 'A' + id − 1, so id
        /// 3 is partition C.
        /// </summary>
        public static List<RadioOption> ZoneGenericPartition
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Nenhuma"));
                list.Add(new RadioOption("1", "Partição A"));
                list.Add(new RadioOption("2", "Partição B"));
                list.Add(new RadioOption("3", "Partição C"));
                list.Add(new RadioOption("4", "Partição D"));

                return list;
            }
        }

        /// <summary>
        /// Numbered rather than lettered partitions: id 0 is none and ids 1–16 are partition N with
        /// N equal to the id, giving 17 entries in all.
        /// </summary>
        public static List<RadioOption> ZonePartitionAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Nenhuma"));
                list.Add(new RadioOption("1", "Partição 1"));
                list.Add(new RadioOption("2", "Partição 2"));
                list.Add(new RadioOption("3", "Partição 3"));
                list.Add(new RadioOption("4", "Partição 4"));
                list.Add(new RadioOption("5", "Partição 5"));
                list.Add(new RadioOption("6", "Partição 6"));
                list.Add(new RadioOption("7", "Partição 7"));
                list.Add(new RadioOption("8", "Partição 8"));
                list.Add(new RadioOption("9", "Partição 9"));
                list.Add(new RadioOption("10", "Partição 10"));
                list.Add(new RadioOption("11", "Partição 11"));
                list.Add(new RadioOption("12", "Partição 12"));
                list.Add(new RadioOption("13", "Partição 13"));
                list.Add(new RadioOption("14", "Partição 14"));
                list.Add(new RadioOption("15", "Partição 15"));
                list.Add(new RadioOption("16", "Partição 16"));

                return list;
            }
        }

        /// <summary>
        /// Seven zone types, ids 0–6, starting with common at 0. ZoneType4010 extends these ids,
        /// and ZoneTypeAmt8000 shifts them by one.
        /// </summary>
        public static List<RadioOption> ZoneGenericType
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Comum"));
                list.Add(new RadioOption("1", "Temporizada"));
                list.Add(new RadioOption("2", "Seguidora"));
                list.Add(new RadioOption("3", "24 horas"));
                list.Add(new RadioOption("4", "Pânico"));
                list.Add(new RadioOption("5", "Emergência médica"));
                list.Add(new RadioOption("6", "Incêndio"));

                return list;
            }
        }

        /// <summary>
        /// Ids 0–6 match ZoneGenericType exactly. Id 7 (electric-fence trigger) and id 8 (doorman
        /// call) are appended at the end.
        /// </summary>
        public static List<RadioOption> ZoneType4010
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Comum"));
                list.Add(new RadioOption("1", "Temporizada"));
                list.Add(new RadioOption("2", "Seguidora"));
                list.Add(new RadioOption("3", "24 horas"));
                list.Add(new RadioOption("4", "Pânico"));
                list.Add(new RadioOption("5", "Emergência médica"));
                list.Add(new RadioOption("6", "Incêndio"));
                list.Add(new RadioOption("7", "Disparo de cerca elétrica"));
                list.Add(new RadioOption("8", "Toque de porteiro"));

                return list;
            }
        }

        /// <summary>
        /// Four levels, ids 0–3, from minimum to maximum sensitivity. The label for id 1 marks it
        /// as the factory default.
        /// </summary>
        public static List<RadioOption> SensorSensitivityOptionsAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Nível 0 (Sensibilidade mínima)"));
                list.Add(new RadioOption("1", "Nível 1 (Sensibilidade normal padrão de fábrica)"));
                list.Add(new RadioOption("2", "Nível 2 (Sensibilidade intermediária)"));
                list.Add(new RadioOption("3", "Nível 3 (Sensibilidade máxima)"));

                return list;
            }
        }

        /// <summary>
        /// Two LED behaviours: id 0 always off, id 1 lit when the sensor triggers.
        /// </summary>
        public static List<RadioOption> SensorLedOptionsAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Sempre desligado"));
                list.Add(new RadioOption("1", "Ligado quando disparar"));

                return list;
            }
        }

        /// <summary>
        /// Two radio modulations: OOK is id 0 and FSK is id 1.
        /// </summary>
        public static List<RadioOption> ModulationOptionsAnm24Net
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "OOK"));
                list.Add(new RadioOption("1", "FSK"));

                return list;
            }
        }

        /// <summary>
        /// Listed out of id order. The first entry has id "1" with label Profile 1, and the second
        /// has id "0" with label Profile 2. Picking the first row therefore yields "1", and code
        /// must map by Id rather than by index or by the digit in the label.
        /// </summary>
        public static List<RadioOption> ProfileOptions
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("1", "Perfil 1"));
                list.Add(new RadioOption("0", "Perfil 2"));

                return list;
            }
        }

        /// <summary>
        /// Id 0 is economic mode and id 1 is continuous mode.
        /// </summary>
        public static List<RadioOption> SensorOperationModeOptionsAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Modo econômico"));
                list.Add(new RadioOption("1", "Modo contínuo"));

                return list;
            }
        }

        /// <summary>
        /// Same labels as ZoneGenericType but shifted up by one, because id 0 means disabled here.
        /// A fire zone is 6 in ZoneGenericType and 7 here, so values must not be copied between the
        /// two tables unchanged.
        /// </summary>
        public static List<RadioOption> ZoneTypeAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Desativada"));
                list.Add(new RadioOption("1", "Comum"));
                list.Add(new RadioOption("2", "Temporizada"));
                list.Add(new RadioOption("3", "Seguidora"));
                list.Add(new RadioOption("4", "24 horas"));
                list.Add(new RadioOption("5", "Pânico"));
                list.Add(new RadioOption("6", "Emergência Médica"));
                list.Add(new RadioOption("7", "Incêndio"));

                return list;
            }
        }

        //
        // Summary:
        //     Tipos de zonas disponíveis para o ANM24Net
        public static List<RadioOption> ZoneTypeAnm24Net
        {
            get
            {
                // Ten types with ids 0–9. Only ids 0 and 1 line up with ZoneTypeAmt8000. The timed
                // type is id 3 here but id 2 there, and id 2 here is partial, so converting
                // between the two tables needs an explicit mapping.
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Desativada"));
                list.Add(new RadioOption("1", "Comum"));
                list.Add(new RadioOption("2", "Parcial"));
                list.Add(new RadioOption("3", "Temporizada"));
                list.Add(new RadioOption("4", "24 horas"));
                list.Add(new RadioOption("5", "Inteligente"));
                list.Add(new RadioOption("6", "Silenciosa"));
                list.Add(new RadioOption("7", "Disparo de cerca"));
                list.Add(new RadioOption("8", "Porteiro"));
                list.Add(new RadioOption("9", "Entrada liga"));

                return list;
            }
        }

        /// <summary>
        /// Id 0 disables the offset. Ids 1–12 are offsets of minus id hours from UTC, so id 3 is
        /// UTC−3. No positive offsets are listed.
        /// </summary>
        public static List<RadioOption> TimezoneOptions
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Desabilitado"));
                list.Add(new RadioOption("1", "UTC - 1"));
                list.Add(new RadioOption("2", "UTC - 2"));
                list.Add(new RadioOption("3", "UTC - 3 (Brasília)"));
                list.Add(new RadioOption("4", "UTC - 4"));
                list.Add(new RadioOption("5", "UTC - 5"));
                list.Add(new RadioOption("6", "UTC - 6"));
                list.Add(new RadioOption("7", "UTC - 7"));
                list.Add(new RadioOption("8", "UTC - 8"));
                list.Add(new RadioOption("9", "UTC - 9"));
                list.Add(new RadioOption("10", "UTC - 10"));
                list.Add(new RadioOption("11", "UTC - 11"));
                list.Add(new RadioOption("12", "UTC - 12"));

                return list;
            }
        }

        /// <summary>
        /// Fifty-eight functions in four blocks. Ids 0–9 are general actions, 11–26 toggle
        /// partition id − 10, 31–46 toggle partial (stay) arming of partition id − 30, and 51–66
        /// toggle PGM id − 50. Ids 10, 27–30 and 47–50 have no entry. For example, id 45 toggles
        /// stay arming for partition 15, and id 51 toggles PGM 1.
        /// </summary>
        public static List<RadioOption> ButtonFunctionsAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Desabilitado"));
                list.Add(new RadioOption("1", "Ativar/Desativar todas a partições"));
                list.Add(new RadioOption("2", "Ativar"));
                list.Add(new RadioOption("3", "Desativar"));
                list.Add(new RadioOption("4", "Ativar/Desativar parcial (stay)"));
                list.Add(new RadioOption("5", "Ativar parcial (stay)"));
                list.Add(new RadioOption("6", "Pânico audível"));
                list.Add(new RadioOption("7", "Pânico silencioso"));
                list.Add(new RadioOption("8", "Pânico de incêndio"));
                list.Add(new RadioOption("9", "Emergência médica"));
                // The first partition toggle is at 11, so id 10 stays unused. Partition number is
                // id − 10, so id 26 is partition 16.
                list.Add(new RadioOption("11", "Ativar/Desativar partição 1"));
                list.Add(new RadioOption("12", "Ativar/Desativar partição 2"));
                list.Add(new RadioOption("13", "Ativar/Desativar partição 3"));
                list.Add(new RadioOption("14", "Ativar/Desativar partição 4"));
                list.Add(new RadioOption("15", "Ativar/Desativar partição 5"));
                list.Add(new RadioOption("16", "Ativar/Desativar partição 6"));
                list.Add(new RadioOption("17", "Ativar/Desativar partição 7"));
                list.Add(new RadioOption("18", "Ativar/Desativar partição 8"));
                list.Add(new RadioOption("19", "Ativar/Desativar partição 9"));
                list.Add(new RadioOption("20", "Ativar/Desativar partição 10"));
                list.Add(new RadioOption("21", "Ativar/Desativar partição 11"));
                list.Add(new RadioOption("22", "Ativar/Desativar partição 12"));
                list.Add(new RadioOption("23", "Ativar/Desativar partição 13"));
                list.Add(new RadioOption("24", "Ativar/Desativar partição 14"));
                list.Add(new RadioOption("25", "Ativar/Desativar partição 15"));
                list.Add(new RadioOption("26", "Ativar/Desativar partição 16"));
                // Stay toggles for partition N use id 30 + N, which leaves ids 27–30 unused.
                list.Add(new RadioOption("31", "Ativar/Desativar parcial (stay) partição 1"));
                list.Add(new RadioOption("32", "Ativar/Desativar parcial (stay) partição 2"));
                list.Add(new RadioOption("33", "Ativar/Desativar parcial (stay) partição 3"));
                list.Add(new RadioOption("34", "Ativar/Desativar parcial (stay) partição 4"));
                list.Add(new RadioOption("35", "Ativar/Desativar parcial (stay) partição 5"));
                list.Add(new RadioOption("36", "Ativar/Desativar parcial (stay) partição 6"));
                list.Add(new RadioOption("37", "Ativar/Desativar parcial (stay) partição 7"));
                list.Add(new RadioOption("38", "Ativar/Desativar parcial (stay) partição 8"));
                list.Add(new RadioOption("39", "Ativar/Desativar parcial (stay) partição 9"));
                list.Add(new RadioOption("40", "Ativar/Desativar parcial (stay) partição 10"));
                list.Add(new RadioOption("41", "Ativar/Desativar parcial (stay) partição 11"));
                list.Add(new RadioOption("42", "Ativar/Desativar parcial (stay) partição 12"));
                list.Add(new RadioOption("43", "Ativar/Desativar parcial (stay) partição 13"));
                list.Add(new RadioOption("44", "Ativar/Desativar parcial (stay) partição 14"));
                list.Add(new RadioOption("45", "Ativar/Desativar parcial (stay) partição 15"));
                list.Add(new RadioOption("46", "Ativar/Desativar parcial (stay) partição 16"));
                // PGM toggles use id 50 + N for PGM N, which leaves ids 47–50 unused.
                list.Add(new RadioOption("51", "Acionar/Desacionar PGM 1"));
                list.Add(new RadioOption("52", "Acionar/Desacionar PGM 2"));
                list.Add(new RadioOption("53", "Acionar/Desacionar PGM 3"));
                list.Add(new RadioOption("54", "Acionar/Desacionar PGM 4"));
                list.Add(new RadioOption("55", "Acionar/Desacionar PGM 5"));
                list.Add(new RadioOption("56", "Acionar/Desacionar PGM 6"));
                list.Add(new RadioOption("57", "Acionar/Desacionar PGM 7"));
                list.Add(new RadioOption("58", "Acionar/Desacionar PGM 8"));
                list.Add(new RadioOption("59", "Acionar/Desacionar PGM 9"));
                list.Add(new RadioOption("60", "Acionar/Desacionar PGM 10"));
                list.Add(new RadioOption("61", "Acionar/Desacionar PGM 11"));
                list.Add(new RadioOption("62", "Acionar/Desacionar PGM 12"));
                list.Add(new RadioOption("63", "Acionar/Desacionar PGM 13"));
                list.Add(new RadioOption("64", "Acionar/Desacionar PGM 14"));
                list.Add(new RadioOption("65", "Acionar/Desacionar PGM 15"));
                list.Add(new RadioOption("66", "Acionar/Desacionar PGM 16"));

                return list;
            }
        }

        /// <summary>
        /// Four RF channels whose ids equal the channel numbers 8–11. There is no id 0, so a
        /// default value of "0" matches nothing in this list.
        /// </summary>
        public static List<RadioOption> RfChannelAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("8", "Canal 8"));
                list.Add(new RadioOption("9", "Canal 9"));
                list.Add(new RadioOption("10", "Canal 10"));
                list.Add(new RadioOption("11", "Canal 11"));

                return list;
            }
        }

        /// <summary>
        /// Five panic-key actions, ids 0–4, where id 0 disables the key.
        /// </summary>
        public static List<RadioOption> PanicKeyFunctionAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Desabilitado"));
                list.Add(new RadioOption("1", "Pânico"));
                list.Add(new RadioOption("2", "Pânico silencioso"));
                list.Add(new RadioOption("3", "Incêndio"));
                list.Add(new RadioOption("4", "Emergência médica"));
                return list;
            }
        }

        /// <summary>
        /// Thirty-three event categories with ids 0–32, ascending and without gaps, so index equals
        /// id. Id 0 covers arm/disarm at the central unit and id 17 covers remote arm/disarm.
        /// </summary>
        public static List<RadioOption> EventsPushAmt8000
        {
            get
            {
                var list = new List<RadioOption>();
                list.Add(new RadioOption("0", "Arme/Desarme central"));
                list.Add(new RadioOption("1", "Disparo de Zona"));
                list.Add(new RadioOption("2", "Disparo 24 horas"));
                list.Add(new RadioOption("3", "Disparo silencioso"));
                list.Add(new RadioOption("4", "Disparo emergência médica"));
                list.Add(new RadioOption("5", "Disparo de incêndio"));
                list.Add(new RadioOption("6", "Disparo pânico audível"));
                list.Add(new RadioOption("7", "Disparo pânico silencioso"));
                list.Add(new RadioOption("8", "Tamper do sensor"));
                list.Add(new RadioOption("9", "Bateria baixa do sensor"));
                list.Add(new RadioOption("10", "Falha de supervisão RF"));
                list.Add(new RadioOption("11", "Bypass de zona"));
                list.Add(new RadioOption("12", "Bypass automática de zona"));
                list.Add(new RadioOption("13", "Falha na rede elétrica"));
                list.Add(new RadioOption("14", "Bateria principal baixa"));
                list.Add(new RadioOption("15", "Bateria principal ausente"));
                list.Add(new RadioOption("16", "Falha na linha telefônica"));
                list.Add(new RadioOption("17", "Arme/Desarme Remoto"));
                list.Add(new RadioOption("18", "Arme/Desarme automático"));
                list.Add(new RadioOption("19", "Arme rápido"));
                list.Add(new RadioOption("20", "Arme/Desarme sob coação"));
                list.Add(new RadioOption("21", "Reset do sistema"));
                list.Add(new RadioOption("22", "Programação alterada"));
                list.Add(new RadioOption("23", "Falha ao comunicar evento"));
                list.Add(new RadioOption("24", "Senha incorreta"));
                list.Add(new RadioOption("25", "Acesso download"));
                list.Add(new RadioOption("26", "Teste manual"));
                list.Add(new RadioOption("27", "Teste periódico"));
                list.Add(new RadioOption("28", "Reset buffer de eventos"));
                list.Add(new RadioOption("29", "Reset data e hora"));
                list.Add(new RadioOption("30", "Tamper módulo de expansão"));
                list.Add(new RadioOption("31", "Tamper da sirene"));
                list.Add(new RadioOption("32", "Solicitação de manutenção"));

                return list;
            }
        }

        /// <summary>
        /// This is the only constructor. Because one is declared, C# generates no parameterless
        /// constructor, so every instance, including each table entry above, is built by passing
        /// both values. Neither argument is checked, so null or empty strings are stored exactly as
        /// given.
        /// </summary>
        public RadioOption(string id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
